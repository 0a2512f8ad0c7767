/*
 * Lays out one shadowing unit from integer sizes. Set scales each PartScaler and spaces the feet
 * and bars through Distributors. It also shows and places the middle pieces when the width passes
 * splitMinDistance, and passes the in/out value to the roof extender. isSub selects the sub or top
 * extend table for the foot count and stops MainOffset from moving Main.
 */
using UnityEngine;

public class Shadower : MonoBehaviour
{

    public PartScaler[] Parts;
    public Distributor[] FeetDistributors;
    public Distributor[] BarDistributors;
    [Space(20)]
    public int feetMinDistance = 2000;
    public int feetFirstOffset = 300;
    public int feetLastOffset = 350;
    public Distributor LedDistributor;
    public Extender RoofExtender;
    public Transform Main;
    public Transform[] Middles;
    public GameObject[] ShadowObjects;
    public GameObject LowerFabricBar;

    public int splitMinDistance = 6000;

    /// <summary>
    /// These are thresholds on roofExtend: the first entry at or above it selects the foot count at
    /// the same index in the paired count array.
    /// </summary>
    readonly int[] subExtends = new int[3] { 2500, 4500, 10000 };
    readonly int[] subFeetCount = new int[3] { 2, 3, 4 };
    readonly int[] topExtends = new int[3] { 2500, 4500, 10000 };
    readonly int[] topFeetCount = new int[3] { 2, 3, 4 };
    readonly float[] mainOffsets = new float[2] { 0.165f, 0.1865f };

    [Space(20)]
    public bool isSub;

    public void Init(Material material)
    {
        for (int i = 0; i < Parts.Length; i++)
        {
            Parts[i].Offsets();
        }

        RoofExtender.SetMaterial(material);
    }

    public void Show(bool isOn)
    {
        for (int i = 0; i < ShadowObjects.Length; i++)
        {
            ShadowObjects[i].SetActive(isOn);
        }
    }

    public void SwitchFabricBar(bool isOn)
    {
        LowerFabricBar.SetActive(isOn);
    }

    public void MainOffset(int index)
    {
        // index selects one of the two mainOffsets, so only 0 or 1 is valid.
        if (!isSub)
            Main.localPosition = Vector3.up * mainOffsets[index];
    }

    public void Set(int width, int roofExtend, int topSubExtend, float inOut, int roofBarOffset)
    {
        //Parts
        for (int i = 0; i < Parts.Length; i++)
        {
            Parts[i].Set(topSubExtend);
        }

        //Feet
        int space = Mathf.Min(roofExtend, topSubExtend) - feetFirstOffset - feetLastOffset;
        int feetCount = 0;
        if (isSub)
        {
            for (int i = 0; i < subExtends.Length; i++)
            {
                if (roofExtend <= subExtends[i])
                {
                    feetCount = subFeetCount[i];
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < topExtends.Length; i++)
            {
                if (roofExtend <= topExtends[i])
                {
                    feetCount = topFeetCount[i];
                    break;
                }
            }
        }


        // A roofExtend above the last threshold leaves feetCount at 0, which the clamp below turns
        // into 1, as it does for a looked-up 2.
        feetCount--;
        feetCount = Mathf.Max(feetCount, 1);
        // The 1 is subtracted after the division: roofExtend 4000 and topSubExtend 5000 give a
        // space of 3350, the count of 3 becomes 2, and dist = (int)(1675 - 1) = 1674.
        int dist = (int)(space / (float)feetCount - 1);
        for (int i = 0; i < FeetDistributors.Length; i++)
        {
            FeetDistributors[i].Set(feetCount, dist, feetFirstOffset);
        }


        //Bars
        for (int i = 0; i < BarDistributors.Length; i++)
        {
            BarDistributors[i].Set(1, (int)(topSubExtend * 0.5f), 0);
        }

        //Middle
        for (int i = 0; i < Middles.Length; i++)
        {
            if (width > splitMinDistance)
            {
                Middles[i].gameObject.SetActive(true);
                int middleDist = width / 2;
                if (roofBarOffset > 0)
                {
                    middleDist = ClosestRoofBar(roofBarOffset, middleDist);
                }
                // The 0.001 factor turns the integer distance into local units: a width of 7000
                // puts the middle at z 3.5.
                Middles[i].localPosition = new Vector3(
                    Middles[i].localPosition.x,
                    Middles[i].localPosition.y,
                    middleDist * 0.001f);
            }
            else
            {
                Middles[i].gameObject.SetActive(false);
            }
        }

        //Sub Inout
        RoofExtender.InOut(inOut);
    }

    /// <summary>
    /// Tries offset, 2*offset and so on up to 19*offset and returns the one nearest target, keeping
    /// the smaller on ties because the comparison is strict; offset 1500 and target 3500 give 3000.
    /// </summary>
    int ClosestRoofBar(int offset, int target)
    {
        int testDist = 0;
        int closestBar = offset;
        int bestDist = Mathf.Abs(closestBar - target);
        for (int i = 1; i < 20; i++)
        {
            testDist += offset;
            int newDist = Mathf.Abs(testDist - target);
            if (newDist < bestDist)
            {
                bestDist = newDist;
                closestBar = testDist;
            }
        }

        return closestBar;
    }
}
