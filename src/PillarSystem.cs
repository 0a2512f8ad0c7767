/*
 * Places a row of pillar objects across a given width and decides how many of them show. Set gets
 * a maximum span from one of four tables, chosen by the steel flag and by whether the model index
 * is 0. The table row is the category and the column is the first depth bucket that covers the
 * depth, and the pillar count follows from that span. A user count stored in the PillarSet
 * replaces the computed count when it lies between the computed minimum and maximum. Set then
 * activates, places and configures each PillarSetter, writes offset ranges and alignment
 * availability back into the PillarSet, and returns each pillar's offset. Init must run before
 * Set, because Set forwards the stored set and category.
 */
using UnityEngine;

public class PillarSystem : MonoBehaviour
{
    //All dimensions in mm at this point.

    public int xOffset;
    public PillarSetter[] PillarSetters;
    public int activeCount;

    private readonly float originaleStartEndOffset = 0.05f;
    /// <summary>
    /// Upper bounds of the depth buckets. A depth picks the first entry it does not exceed, and
    /// that index selects the column in each span table below.
    /// </summary>
    private readonly int[] depths = new int[] { 1500, 2000, 2500, 3000, 3500, 4000, 4500, 5000, 5500, 6000 };

    /// <summary>
    /// Each span table has one row per category (0 to 2) and one column per depth bucket, and
    /// PillarCount reads the entry as the largest allowed distance between pillars.
    /// </summary>
    private readonly int[][] noSteel = new int[][] {
        new int[]
        {
            5000, 4500, 4200, 3950, 3750, 3500, 3300, 3200, 3100, 3050
        },
        new int[]
        {
            6560, 5970, 5540, 5220, 4970, 4750, 4440, 4290, 4160, 4040
        },
        new int[]
        {
            5100, 4750, 4410, 4160, 3960, 3790, 3790, 3790, 3790, 3790
        }
    };
    private readonly int[][] noSteelPlus = new int[][] {
        new int[]
        {
            4350, 3800, 3450, 3150, 3000, 2750, 2650, 2550, 2470, 2400
        },
        new int[]
        {
            5540, 5220, 4970, 4750, 4580, 4420, 4160, 4040, 3940, 3840
        },
        new int[]
        {
            5100, 4750, 4410, 4160, 3960, 3790, 3790, 3790, 3790, 3790
        }
    };
    private readonly int[][] steelTwo = new int[][] {
        new int[]
        {
            7000, 6600, 6250, 6000, 5750, 5550, 5350, 5200, 5050, 4900
        },
        new int[]
        {
            7000, 7000, 7000, 7000, 6710, 6420, 5750, 5560, 5390, 5240
        },
        new int[]
        {
            6400, 5990, 5570, 5240, 4990, 4770, 4770, 4770, 4770, 4770
        }
    };
    private readonly int[][] steelTwoPlus = new int[][] {
        new int[]
        {
            6650, 6000, 5550, 5150, 4900, 4550, 4400, 4250, 4150, 4050
        },
        new int[]
        {
            7000, 7000, 6710, 6420, 6180, 5970, 5390, 5240, 5100, 4980
        },
        new int[]
        {
            6400, 5990, 5570, 5240, 4990, 4770, 4770, 4770, 4770, 4770
        }
    };

    /// <summary>
    /// Both are stored by Init and passed on to each PillarSetter; the count lookup uses the
    /// terrazza's own cat instead.
    /// </summary>
    private int category;
    private int set;

    /// <summary>
    /// Example: cat 0, model 0, no steel, depth 2200 picks bucket 2500 at index 2, giving a span of
    /// 4200. A width of 9000 then gives IntCeil(9000, 4200) = 3 gaps, so 4 pillars.
    /// </summary>
    private int PillarCount(int cat, int width, int depth, bool steel, int model)
    {
        int[] depthsForCount = new int[depths.Length];

        if (model == 0)
        {
            if (steel)
                depthsForCount = steelTwo[cat];
            else
                depthsForCount = noSteel[cat];
        }
        else
        {
            if (steel)
                depthsForCount = steelTwoPlus[cat];
            else
                depthsForCount = noSteelPlus[cat];
        }

        int maxSpan = 0;
        for (int i = 0; i < depths.Length; i++)
        {
            if (depth <= depths[i])
            {
                maxSpan = depthsForCount[i];
                break;
            }
        }
        return IntCeil(width, maxSpan) + 1;
    }

    /// <summary>
    /// Integer ceiling division for positive values: 7000/3500 gives (6999/3500)+1 = 2, while
    /// 7001/3500 gives 3.
    /// </summary>
    private int IntCeil(int value, int divider)
    {
        return ((value - 1) / divider) + 1;
    }

    public void Init(int newCategory, int newSet)
    {
        category = newCategory;
        set = newSet;
    }

    public void LedStripe(int type)
    {
        for (int i = 0; i < PillarSetters.Length; i++)
        {
            PillarSetters[i].LedStripe(type);
        }
    }

    public void Set(Terrazza terrazza, PillarSet pillarSet, bool steelInGutters, int width, int depth, int frontHeight, int wallHeight,
                    int type, int[] roofBarOffsets, bool hideLast, bool hideFirst, out float[] newOffsets)
    {
        float[] allOffsets = null;

        // Moves the whole row along local x by depth plus xOffset, converted from millimetres by
        // 0.001.
        transform.localPosition = Vector3.right * (depth + xOffset) * 0.001f;

        for (int i = 0; i < PillarSetters.Length; i++)
        {
            activeCount = PillarCount(terrazza.cat, width, depth, steelInGutters, terrazza.model.index);
            // Raising the count to at least 2 keeps activeCount - 1, the spacing divisor below,
            // above zero.
            activeCount = Mathf.Max(2, activeCount);

            // x stores the computed minimum and y stores the maximum, which is width/500 capped at
            // 8. For a width of 3000 that gives y = 6. A stored z of 7 with x = 3 is ignored, so
            // activeCount stays 3.
            pillarSet.count.vector.x = activeCount;
            pillarSet.count.vector.y = Mathf.Min(Mathf.FloorToInt(width * 0.002f), 8);

            //user overwrite count
            if (pillarSet.count.vector.z >= pillarSet.count.vector.x && pillarSet.count.vector.z <= pillarSet.count.vector.y)
                activeCount = pillarSet.count.vector.z;
        }

        // One offset per active pillar. Slots beyond the number of PillarSetters stay 0.
        allOffsets = new float[activeCount];

        for (int i = 0; i < PillarSetters.Length; i++)
        {
            if (i < activeCount)
            {
                if (i == 0 && hideFirst)
                    PillarSetters[i].gameObject.SetActive(false);
                else if (i == activeCount - 1 && hideLast)
                    PillarSetters[i].gameObject.SetActive(false);
                else
                    PillarSetters[i].gameObject.SetActive(true);

                PillarSetters[i].Init(set, i);

                int offsetToUse = 0;
                //transform alignment
                if (pillarSet.pillars[i].alignPillar.selected)
                {
                    if (i == 0)
                    {
                        pillarSet.pillars[i].sideOffset.vector.z = roofBarOffsets[0];
                        offsetToUse = roofBarOffsets[0];
                    }
                    else if (i == activeCount - 1)
                    {
                        pillarSet.pillars[i].sideOffset.vector.z = roofBarOffsets[1];
                        offsetToUse = roofBarOffsets[1];
                    }
                }
                else
                    offsetToUse = pillarSet.pillars[i].sideOffset.vector.z;
                

                //calculate offsetIn
                float offsetIn = offsetToUse * 0.001f;

                // Even spacing uses integer division before scaling: width 4000 with 3 pillars
                // gives 2000, so 2.0 apart, at 0, 2 and 4 plus each pillar's offsetIn. allOffsets
                // records the position before the type 1 clamp below.
                float outOffset = width / (activeCount - 1) * 0.001f;
                allOffsets[i] = outOffset * i + offsetIn;

                //Roof (cat 1 and 2)
                if (type == 1)
                {
                    // The first pillar is pushed at least 0.05 inward. The last is set back by at
                    // least 0.05 and always negative: 0.02 becomes -0.05, and 0.08 becomes -0.08.
                    if (i == 0)
                    {
                        offsetIn = Mathf.Max(offsetIn, originaleStartEndOffset);
                    }
                    else if (i == activeCount - 1)
                    {
                        offsetIn = -Mathf.Max(Mathf.Abs(offsetIn), originaleStartEndOffset);
                    }
                }

                // End pillars with a zero side offset get their own modes, 0 for the first and 2
                // for the last. Every other pillar passes 1.
                int offsetUsageMode = 1;
                if (i == 0)
                {
                    if (pillarSet.pillars[i].sideOffset.vector.z == 0)
                        offsetUsageMode = 0;
                }
                else if(i == activeCount - 1)
                {
                    if (pillarSet.pillars[i].sideOffset.vector.z == 0)
                        offsetUsageMode = 2;
                }

                PillarSetters[i].Set(outOffset * i + offsetIn, wallHeight * 0.001f, frontHeight - wallHeight, category, type, offsetUsageMode, pillarSet.pillars[i].useDischarge.selected);

                // An end pillar gets only its own bound zeroed: x for the first, y for the last.
                // The other component keeps its earlier value, while inner pillars get a -1000 to
                // 1000 range.
                if (i == 0)
                    pillarSet.pillars[i].sideOffset.vector.x = 0;
                else if(i == activeCount - 1)
                    pillarSet.pillars[i].sideOffset.vector.y = 0;
                else
                {
                    pillarSet.pillars[i].sideOffset.vector.x = -1000;
                    pillarSet.pillars[i].sideOffset.vector.y = 1000;
                }

                // Alignment is offered only on a visible first or last pillar.
                if (i == 0 && !hideFirst)
                    pillarSet.pillars[i].alignPillar.available = true;
                else if (i == activeCount - 1 && !hideLast)
                    pillarSet.pillars[i].alignPillar.available = true;
                else
                    pillarSet.pillars[i].alignPillar.available = false;
            }
            else
                PillarSetters[i].gameObject.SetActive(false);
        }

        newOffsets = allOffsets;
    }

    /// <summary>
    /// With all false only index 0 is touched, so PillarSetters must not be empty.
    /// </summary>
    public void Highlight(bool isOn, bool all)
    {
        if (all)
        {
            for (int i = 0; i < PillarSetters.Length; i++)
            {
                PillarSetters[i].Highlight(isOn);
            }
        }
        else
            PillarSetters[0].Highlight(isOn);
    }

    public void Highlight(int index)
    {
        PillarSetters[index].Highlight(true);
    }

    public void ClickMe(bool isOn)
    {
        for (int i = 0; i < PillarSetters.Length; i++)
        {
            PillarSetters[i].ClickMe(isOn);
        }
    }
}
