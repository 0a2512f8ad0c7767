/*
 * Stretches a modelled part along one axis chosen by direction. Parts in Firsts stay at their
 * recorded position, parts in Lasts move to the new length plus their recorded offset, and parts
 * in Scalers have their scale on that axis set to fill the gap. Offsets must run once before Set,
 * recording start positions and scale margins from the authored layout; Set then applies a length
 * given in thousandths. SetVisibles separately shows or hides the end pieces depending on where
 * this part sits in a row of two or three systems.
 */
using UnityEngine;

public class PartScaler : MonoBehaviour
{
    /// <summary>
    /// direction picks the axis: x for Extend, ExtendInOut, Depth and RoofExtend, y for Height and
    /// HeightFront, z for Width and DepthAsWidth.
    /// </summary>
    public ProjectController.Directions direction;
    public int index;

    public Transform[] Firsts;
    public Transform[] Lasts;
    public Transform[] Scalers;

    /// <summary>
    /// Filled by Offsets and indexed like the matching public arrays; they stay null until Offsets
    /// runs, and Set needs them.
    /// </summary>
    private float[] firstOffsets;
    private float[] lastOffsets;
    private float[] scalerStartOffsets;
    private float[] scalerEndOffsets;


    /// <summary>
    /// The first part of the row shows only Firsts, the last shows only Lasts, and the middle of
    /// three hides both. Counts other than 2 or 3 leave visibility unchanged. The index parameter
    /// hides the field of the same name.
    /// </summary>
    public void SetVisibles(int systemsCount, int index)
    {
        if(systemsCount == 2)
        {
            if(index == 0)
            {
                SetActive(Firsts, true);
                SetActive(Lasts, false);
            }
            else
            {
                SetActive(Firsts, false);
                SetActive(Lasts, true);
            }
        }
        else if(systemsCount == 3)
        {
            if (index == 0)
            {
                SetActive(Firsts, true);
                SetActive(Lasts, false);
            }
            else if(index == 1)
            {
                SetActive(Firsts, false);
                SetActive(Lasts, false);
            }
            else
            {
                SetActive(Firsts, false);
                SetActive(Lasts, true);
            }
        }
    }
    private void SetActive(Transform[] transforms, bool isActive)
    {
        for (int i = 0; i < transforms.Length; i++)
        {
            transforms[i].gameObject.SetActive(isActive);
        }
    }


    public void Offsets()
    {
        firstOffsets = CalculateOffsets(Firsts, direction);
        lastOffsets = CalculateOffsets(Lasts, direction);
        scalerStartOffsets = CalculateOffsets(Scalers, direction);
        scalerEndOffsets = CalculateEndOffsets(Scalers, scalerStartOffsets, direction);
    }

    /// <summary>
    /// Reads each transform's local position on the axis of dir; a direction not matched here
    /// leaves its entry 0.
    /// </summary>
    private float[] CalculateOffsets(Transform[] transforms, ProjectController.Directions dir)
    {
        float[] floats = new float[transforms.Length];

        for (int i = 0; i < floats.Length; i++)
        {
            switch (dir)
            {
                case ProjectController.Directions.Extend:
                case ProjectController.Directions.ExtendInOut:
                case ProjectController.Directions.Depth:
                case ProjectController.Directions.RoofExtend:
                    floats[i] = transforms[i].localPosition.x;
                    break;


                case ProjectController.Directions.Height:
                case ProjectController.Directions.HeightFront:
                    floats[i] = transforms[i].localPosition.y;
                    break;

                case ProjectController.Directions.Width:
                case ProjectController.Directions.DepthAsWidth:
                    floats[i] = transforms[i].localPosition.z;
                    break;
            }
        }
        return floats;
    }

    /// <summary>
    /// The end margin is what remains of a unit length after the start offset and current scale. On
    /// y or z, start 0.1 and scale 0.7 give 0.2. On x the start offset is not subtracted, so a
    /// scale of 0.8 gives 0.2.
    /// </summary>
    private float[] CalculateEndOffsets(Transform[] transforms, float[] startOffsets, ProjectController.Directions dir)
    {
        float[] floats = new float[transforms.Length];

        for (int i = 0; i < floats.Length; i++)
        {
            switch(dir)
            {
                case ProjectController.Directions.Extend:
                case ProjectController.Directions.ExtendInOut:
                case ProjectController.Directions.Depth:
                case ProjectController.Directions.RoofExtend:
                    floats[i] = 1 - transforms[i].localScale.x;
                    if (transforms[i].localScale.x < 1)
                    {
                        floats[i] = Mathf.Abs(floats[i]);
                    }
                    break;


                case ProjectController.Directions.Height:
                case ProjectController.Directions.HeightFront:
                    floats[i] = 1 - startOffsets[i] - transforms[i].localScale.y;
                    break;

                case ProjectController.Directions.Width:
                case ProjectController.Directions.DepthAsWidth:
                    floats[i] = 1 - startOffsets[i] - transforms[i].localScale.z;
                    break;
            }
        }
        return floats;
    }


    /// <summary>
    /// value arrives in thousandths, so 3000 becomes 3 units. With the y example above, 2000 gives
    /// a scale of 2 - 0.1 - 0.2 = 1.7.
    /// </summary>
    public void Set(float value)
    {
        value *= 0.001f;
        switch (direction)
        {
            case ProjectController.Directions.Extend:
            case ProjectController.Directions.ExtendInOut:
            case ProjectController.Directions.Depth:
            case ProjectController.Directions.RoofExtend:
                for (int i = 0; i < Firsts.Length; i++)
                {
                    Firsts[i].localPosition = new Vector3(firstOffsets[i], Firsts[i].localPosition.y, Firsts[i].localPosition.z);
                }
                for (int i = 0; i < Lasts.Length; i++)
                {
                    Lasts[i].localPosition = new Vector3(value + lastOffsets[i], Lasts[i].localPosition.y, Lasts[i].localPosition.z);
                }
                for (int i = 0; i < Scalers.Length; i++)
                {
                    // On x only the end margin is subtracted: margin 0.2 and value 3 give a scale
                    // of 2.8.
                    Scalers[i].localScale = new Vector3(value - scalerEndOffsets[i], Scalers[i].localScale.y, Scalers[i].localScale.z);
                }
                break;


            case ProjectController.Directions.Height:
            case ProjectController.Directions.HeightFront:
                for (int i = 0; i < Firsts.Length; i++)
                {
                    Firsts[i].localPosition = new Vector3(Firsts[i].localPosition.x, firstOffsets[i], Firsts[i].localPosition.z);
                }
                for (int i = 0; i < Lasts.Length; i++)
                {
                    Lasts[i].localPosition = new Vector3(Lasts[i].localPosition.x, lastOffsets[i] + value, Lasts[i].localPosition.z);
                }
                for (int i = 0; i < Scalers.Length; i++)
                {
                    Scalers[i].localScale = new Vector3(Scalers[i].localScale.x, (value - scalerStartOffsets[i]) - scalerEndOffsets[i], Scalers[i].localScale.z);
                }
                break;

            case ProjectController.Directions.Width:
            case ProjectController.Directions.DepthAsWidth:
                for (int i = 0; i < Firsts.Length; i++)
                {
                    Firsts[i].localPosition = new Vector3(Firsts[i].localPosition.x, Firsts[i].localPosition.y, firstOffsets[i]);
                }
                for (int i = 0; i < Lasts.Length; i++)
                {
                    Lasts[i].localPosition = new Vector3(Lasts[i].localPosition.x, Lasts[i].localPosition.y, value + lastOffsets[i]);
                }
                for (int i = 0; i < Scalers.Length; i++)
                {
                    Scalers[i].localScale = new Vector3(Scalers[i].localScale.x, Scalers[i].localScale.y, (value - scalerStartOffsets[i]) - scalerEndOffsets[i]);
                }
                break;
        }
    }
}
