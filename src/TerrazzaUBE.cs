/*
 * Passes a terrace's under-roof systems to the UbeSystems components. Set resets every system and
 * checks the first and last pillar of each pillar set to decide which corners are flush. From
 * those corners it derives a pillar flag per system. It then computes each system's start
 * position, depth and heights from the terrace's walls, depths, widths and offsets. Systems 0, 1
 * and 3 use the side overload, and 2 and 4 the front overload with pillar offsets. A count above 3
 * brings in the second pillar set and front.
 */
using UnityEngine;

public class TerrazzaUBE : MonoBehaviour
{
    public UbeSystem[] UbeSystems;

    /// <summary>
    /// last takes the pillar at activeCount - 1 of the matching pillar system, so that count must
    /// be at least 1.
    /// </summary>
    private Pillar GetPillar(Terrazza terrazza, int pillarSet, bool last)
    {
        Pillar pillar;
        if (last)
        {
            pillar = terrazza.terrazzaPillars.pillarSets[pillarSet].pillars[TerrazzaController.Instance.actualTerrazzas.PillarSystems[pillarSet].activeCount - 1];
        }
        else
        {
            pillar = terrazza.terrazzaPillars.pillarSets[pillarSet].pillars[0];
        }
        return pillar;
    }

    public void Set(Terrazza terrazza, float overallWidth, float[][] pillarOffsets, int[] heightWallOffsets, float[] heightFrontOffsets)
    {
        for (int i = 0; i < UbeSystems.Length; i++)
        {
            UbeSystems[i].Reset();
        }

        int count = terrazza.ube.underSystems.Length;
        bool[] alignedLeft = new bool[2];
        bool[] alignedright = new bool[2];
        Pillar first = GetPillar(terrazza, 0, false);
        Pillar last = GetPillar(terrazza, 0, true);
        // A corner counts as aligned when its pillar has neither an offset nor alignment selected.
        alignedLeft[0] = !first.useOffset.selected && !first.alignPillar.selected;
        alignedright[0] = !last.useOffset.selected && !last.alignPillar.selected;
        if (count > 3)
        {
            first = GetPillar(terrazza, 1, false);
            last = GetPillar(terrazza, 1, true);
            alignedLeft[1] = !first.useOffset.selected && !first.alignPillar.selected;
            alignedright[1] = !last.useOffset.selected && !last.alignPillar.selected;
        }
        // Flags for up to five systems; entries not set here stay false, including both flags of
        // system 3.
        bool[] pillarLeft = new bool[5];
        bool[] pillarRight = new bool[5];
        for (int i = 0; i < count; i++)
        {
            switch (i)
            {
                case 0:
                    if (alignedLeft[0] && terrazza.ube.frontPos[0] == 0)
                    {
                        pillarLeft[i] = true;
                    }
                    else
                    {
                        pillarLeft[i] = false;
                    }
                    break;
                case 1:
                    // System 1 is the side at x = overallWidth, so it checks the right corner of
                    // the second front if there is one, otherwise of the first.
                    if (count > 3)
                    {
                        if (alignedright[1] && terrazza.ube.frontPos[1] == 0)
                        {
                            pillarLeft[i] = true;
                        }
                        else
                        {
                            pillarLeft[i] = false;
                        }
                    }
                    else
                    {
                        if (alignedright[0] && terrazza.ube.frontPos[0] == 0)
                        {
                            pillarLeft[i] = true;
                        }
                        else
                        {
                            pillarLeft[i] = false;
                        }
                    }
                    break;
                case 2:
                    // Front 0 uses both ends, each only when frontPos[0] is 0: pillarRight comes
                    // from the left corner and pillarLeft from the right corner.
                    if (alignedLeft[0] && terrazza.ube.frontPos[0] == 0)
                    {
                        pillarRight[i] = true;
                    }
                    else
                    {
                        pillarRight[i] = false;
                    }
                    if (alignedright[0] && terrazza.ube.frontPos[0] == 0)
                    {
                        pillarLeft[i] = true;
                    }
                    else
                    {
                        pillarLeft[i] = false;
                    }
                    break;
                case 3:
                    break;
                case 4:
                    if (alignedLeft[1] && terrazza.ube.frontPos[1] == 0)
                    {
                        pillarRight[i] = true;
                    }
                    else
                    {
                        pillarRight[i] = false;
                    }
                    if (alignedright[1] && terrazza.ube.frontPos[1] == 0)
                    {
                        pillarLeft[i] = true;
                    }
                    else
                    {
                        pillarLeft[i] = false;
                    }
                    break;
            }
        }

        for (int i = 0; i < count; i++)
        {
            Vector3 startPosition = Vector3.zero;
            int depth = 0;
            float pillarHeight = pillarOffsets[0][0];
            float frontPillarHeight = pillarOffsets[0][pillarOffsets[0].Length - 1];
            float lastFrontPillarHeight = 0f;
            if (count > 3)
            {
                // The last offset of the last pillar set becomes system 4's depth in millimetres.
                lastFrontPillarHeight = pillarOffsets[pillarOffsets.Length - 1][pillarOffsets[pillarOffsets.Length - 1].Length - 1];
            }
            switch (i)
            {
                case 0:
                    // Side 0 starts pushed back by the first building wall and spans depth plus
                    // wall; depth 3000 with a 200 wall gives 3200 starting at z = -0.2.
                    startPosition = new Vector3(0, 0f, terrazza.bldgWalls[0].vector.z * -0.001f);
                    depth = terrazza.depths[0].vector.z + terrazza.bldgWalls[0].vector.z;
                    // The height passed is the front height plus the first front offset and the
                    // first wall offset, followed by the plain front height and the category's
                    // gutter offset.
                    UbeSystems[i].Set(
                        terrazza.ube.underSystems[i],
                        terrazza.cat,
                        i,
                        depth,
                        terrazza.heightFront.vector.z + (int)heightFrontOffsets[0] + heightWallOffsets[0],
                        terrazza.heightFront.vector.z,
                        TerrazzaController.Instance.frontGutterOffsets[terrazza.cat],
                        startPosition,
                        pillarLeft[i]);
                    break;
                case 1:
                    // Side 1 mirrors side 0 at x = overallWidth, using the last wall and depth.
                    startPosition = new Vector3(overallWidth * 0.001f, 0, terrazza.bldgWalls[terrazza.bldgWalls.Length - 1].vector.z * -0.001f);
                    depth = terrazza.depths[terrazza.depths.Length - 1].vector.z + terrazza.bldgWalls[terrazza.bldgWalls.Length - 1].vector.z;
                    int extraSideFrontHeight = 0;
                    if (count > 3)
                    {
                        extraSideFrontHeight = (int)heightFrontOffsets[1];
                    }
                    else
                    {
                        extraSideFrontHeight = (int)heightFrontOffsets[0];
                    }
                    UbeSystems[i].Set(
                        terrazza.ube.underSystems[i],
                        terrazza.cat,
                        i,
                        depth,
                        terrazza.heightFront.vector.z + extraSideFrontHeight + heightWallOffsets[heightWallOffsets.Length - 1],
                        terrazza.heightFront.vector.z,
                        TerrazzaController.Instance.frontGutterOffsets[terrazza.cat],
                        startPosition,
                        pillarLeft[i]);
                    break;
                case 2:
                    // Front 0 starts at x = first depth and takes the width in scene units
                    // together with the first set's pillar offsets.
                    startPosition = new Vector3(terrazza.depths[0].vector.z * 0.001f, 0, 0);
                    UbeSystems[i].Set(
                        terrazza.ube.underSystems[i],
                        i,
                        terrazza.ube.frontPos[0],
                        overallWidth * 0.001f,
                        terrazza.heightFront.vector.z + (int)heightFrontOffsets[0],
                        startPosition,
                        pillarOffsets[0],
                        pillarRight[i],
                        pillarLeft[i]);
                    break;
                case 3:
                    // System 3 fills the step between two depths. It starts at the first width and
                    // the shallower depth, with depth |d0 - d1|, so 4000 and 3000 give 1000
                    // starting at z = 3.0. Its height adds the larger front offset plus the gutter
                    // offset, and its pillar flag is always false.
                    startPosition = new Vector3(terrazza.widths[0].vector.z * 0.001f, 0, Mathf.Min(terrazza.depths[0].vector.z, terrazza.depths[1].vector.z) * 0.001f);
                    depth = Mathf.Abs(terrazza.depths[0].vector.z - terrazza.depths[1].vector.z);
                    int overlapFrontOffset = (int)Mathf.Max(heightFrontOffsets[0], heightFrontOffsets[1]);
                    UbeSystems[i].Set(
                        terrazza.ube.underSystems[i],
                        terrazza.cat,
                        i,
                        depth,
                        terrazza.heightFront.vector.z + overlapFrontOffset + TerrazzaController.Instance.frontGutterOffsets[terrazza.cat],
                        terrazza.heightFront.vector.z,
                        TerrazzaController.Instance.frontGutterOffsets[terrazza.cat],
                        startPosition,
                        false);
                    break;
                case 4:
                    // Front 1 starts at x = last depth and z = first width, and uses frontPos[1],
                    // front offset 1 and the last pillar set's offsets.
                    startPosition = new Vector3(terrazza.depths[terrazza.depths.Length -1].vector.z * 0.001f, 0, terrazza.widths[0].vector.z * 0.001f);
                    depth = (int)(lastFrontPillarHeight * 1000);
                    UbeSystems[i].Set(
                        terrazza.ube.underSystems[i],
                        i,
                        terrazza.ube.frontPos[1],
                        overallWidth * 0.001f,
                        terrazza.heightFront.vector.z + (int)heightFrontOffsets[1],
                        startPosition,
                        pillarOffsets[1],
                        pillarRight[i],
                        pillarLeft[i]);
                    break;
            }
        }
    }
}
