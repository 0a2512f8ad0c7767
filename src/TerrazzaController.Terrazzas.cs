/*
 * Fills the controller's Terrazzas table with every roof variant the configurator can offer, then
 * hands the finished table to the menu builder if asked. Four variants are written out in full,
 * with one, two or three roof segments. Most of their per-segment arrays (widths, roof frames,
 * bearing offsets, heater counts, vent rows, top and sub shading) take one entry per segment, in
 * left, mid, right order. Five more slots carry only identity, colour and model. The last three
 * slots are clones of earlier ones with the Plus model built here swapped in, so they must be
 * written after their sources, and every slot keeps index equal to its position.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class TerrazzaController : MonoBehaviour
{
    /// <summary>
    /// Each call builds a new array and new variant objects, so afterwards the Terrazzas field no
    /// longer points at the previous table, and selections held in that table are not carried over.
    /// includeUI has no effect on the data. It only decides whether the menu is created once all
    /// twelve slots are written. Calling this with includeUI false and later with true builds the
    /// table twice.
    /// </summary>
    public void CreateTerrazzas(bool includeUI)
    {
        // The length comes from terrazzaCount, but slots 0 to 11 are written below, so
        // terrazzaCount has to be at least 12. With a smaller value, the first out-of-range write
        // throws IndexOutOfRangeException after the field has already been replaced, which leaves
        // a partly filled table in Terrazzas. With a larger value, the slots after 11 stay null,
        // and code that walks the whole array meets those nulls.
        Terrazzas = new Terrazza[terrazzaCount];
        // Slot 0 is the single-segment variant, so each per-segment array below holds exactly one
        // entry. Its key "typeAPentRoof" is the stem that several later keys extend with a suffix.
        // Colour, model, the pillar set and the LED design come from controller fields rather than
        // being built here. It is the source of the Plus copy in slot 9, which takes everything
        // set in this initializer except index, group and model.
        Terrazzas[0] = new Terrazza()
        {
            cat = 0,
            key = "typeAPentRoof",
            index = 0,
            group = 0,
            color = defaultColor,
            model = originaleModel,
            // width min / central roof girder max
            widths = new ConditionsVector[]
            {
                new ConditionsVector()
                {
                    // This width keeps the plain key "width", without the Left, Mid or Right
                    // suffix the other variants use. Its y is fixed at the literal 7000 instead of
                    // being derived from maxOverallWidths, so changing the overall width limit
                    // leaves this cap where it is. x is minWidth, which fits the "width min" note
                    // above. z carries 4000.
                    key = "width",
                    // cap at slopes roof girder
                    vector = new Vector3Int(minWidth, 7000, 4000)
                }
            },
            bldgWalls = new ConditionsVector[] { new ConditionsVector() { key = "depthBackMid", vector = new Vector3Int(0, 0, 0) } },
            depths = new ConditionsVector[]
            {
                new ConditionsVector()
                {
                    // The single depth has x minWidth, y 6000 and the literal 3000 in z. The
                    // wall-offset and balcony variants also use the key "depthP" and y 6000, but
                    // they put 4000 in z, so their depth vectors differ from this one
                    // despite the shared key. The back-wall vector just above is all zero and
                    // keyed "depthBackMid".
                    key = "depthP",
                    vector = new Vector3Int(minWidth, 6000, 3000)
                },
            },
            height = new ConditionsVector()
            {
                key = "height",
                vector = new Vector3Int(2000, 3000, defaultHeight)
            },
            heightFront = new ConditionsVector()
            {
                key = "heightFront",
                vector = new Vector3Int(1800, 2600, 2000)
            },
            roofGirder = new RoofGirder()
            {
                index = 1,
                types = new string[]{
                    "Type S",
                    "Type L"
                }
            },
            terrazzaPillars = new TerrazzaPillars()
            {
                typeIndex = 1,
                types = new string[]
                {
                    "square",
                    "round"
                },
                steelInGutter = new BoolValue()
                {
                    available = true,
                    selected = false
                },
                pillarSets = new PillarSet[]
                {
                    defaultPillarSet
                }
            },
            roofFrames = new ConditionsVector[]
            {
                new ConditionsVector()
                {
                    // One roof-frame vector with x 4, y 8 and z 4. In the later variants the
                    // side-specific vectors are "nrOfRoofframesLeft" at 3, 6, 3 and
                    // "nrOfRoofframesRight" at 4, 8, 4. The right side of every multi-segment
                    // variant therefore matches this single-segment setting, while the left side
                    // is set lower.
                    key = "nrOfRoofframes",
                    vector = new Vector3Int(4, 8, 4)
                }
            },
            addOns = new AddOns()
            {
                bearings = new Bearing()
                {
                    available = true,
                    selected = false,
                    centers = new bool[]
                    {
                        false
                    },
                    centerOffsets = new ConditionsVector[]
                    {
                        new ConditionsVector()
                        {
                            // centers and centerOffsets line up by index, and in every variant
                            // here they have the same length: one entry in this variant, two and
                            // three in the later ones. Adding a segment to one array needs a
                            // matching entry in the other to keep the pairing intact. This offset
                            // uses the unsuffixed key "pillarOffset", with x -2000, y 2000 and
                            // z 0, and its centers flag starts false.
                            key = "pillarOffset",
                            vector = new Vector3Int(-2000, 2000, 0)
                        }
                    }
                },
                ledSystems = new Led[]
                {
                    new Led()
                    {
                        // The rear LED system is offered but starts unselected and switched off,
                        // at distance 500 and offset 0. The LEDs attached to the sub shading
                        // further down use distance 550. Both values are separate literals, so
                        // changing one leaves the other as it is. ledDesign right after comes from
                        // the shared controller field defaultLedDesign, not from this block.
                        key = "useLEDBack",
                        available = true,
                        selected = false,
                        isOn = false,
                        distance = 500,
                        offset = 0
                    }
                },
                ledDesign = defaultLedDesign,
                heating = new Heating()
                {
                    type = 0,
                    allowedTypes = new int[]{ 0, 1 },
                    backCounts = new ConditionsVector[]
                    {
                        new ConditionsVector()
                        {
                            // Heating type 0 is the first value in allowedTypes {0, 1}, so the
                            // starting type is one this variant permits. A different starting type
                            // would also need to appear in allowedTypes for that to stay true. The
                            // single back count has x 0, y 5, z 1 under the unsuffixed key
                            // "tempuraCountBack"; multi-segment variants add Left, Mid or Right to
                            // this key.
                            key = "tempuraCountBack",
                            vector = new Vector3Int(0, 5, 1)
                        }
                    },
                    frontCounts = new ConditionsVector[]
                    {
                        new ConditionsVector()
                        {
                            // The front count mirrors the back count exactly. backHeight below has
                            // no key, unlike the counts. In every variant it stays a single
                            // vector, whatever the segment count, with 1000 in x, defaultHeight in
                            // y and 2100 in z, so back heaters on all segments share one height
                            // setting.
                            key = "tempuraCountFront",
                            vector = new Vector3Int(0, 5, 1)
                        }
                    },
                    backHeight = new ConditionsVector()
                    {
                        vector = new Vector3Int(1000, defaultHeight, 2100)
                    }
                },
                roofVents = new RoofVents[]
                {
                    new RoofVents()
                    {
                        // Each RoofVents holds a row of 24 BoolValue toggles written out one by
                        // one. Every row of every variant uses this same count, and the count is
                        // not tied to the roof-frame vector. Resizing a row therefore means
                        // editing each RoofVents block by hand. There is one RoofVents per
                        // segment, so this single-segment variant has exactly one row.
                        vents = new BoolValue[]
                        {
                            new BoolValue()
                            {
                                // Every toggle in the row is offered and unselected, and no
                                // position differs from another when the row is created. A
                                // position can only be withheld by setting available to false on
                                // that specific entry, which none of the rows built in this method
                                // do.
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                        }
                    }
                },
                decor = null,
                ledStripe = null
            },
            walls = new ConditionsVector[]
            {
                new ConditionsVector()
                {
                    // Walls are a fixed set of three vectors in left, front, right order. The two
                    // sides take wallMaxHeightSide in y and the front takes wallMaxHeightFront,
                    // with x and z at 0. All four full variants repeat this set unchanged, so
                    // walls do not grow with the segment count the way widths and roof frames do.
                    // ube right after takes singleFrontUBE here; only the offset-eaves variant
                    // takes doubleFrontUBE.
                    key = "wallHeightLeft",
                    vector = new Vector3Int(0, wallMaxHeightSide, 0)
                },
                new ConditionsVector()
                {
                    key = "wallHeightFront",
                    vector = new Vector3Int(0, wallMaxHeightFront, 0)
                },
                new ConditionsVector()
                {
                    key = "wallHeightRight",
                    vector = new Vector3Int(0, wallMaxHeightSide, 0)
                }
            },
            ube = singleFrontUBE,
            shadowing = new Shadowing()
            {
                roof = noRoof,
                tops = new TopSub[]
                {
                    new TopSub()
                    {
                        // This single top shading entry is the only one in the method whose inOut
                        // has 170 in x. All the left, center, right and mid tops and subs of the
                        // other variants use 0 there. Its y and z are both 2000, and extend
                        // spans x 0, y 1000, z 0. roof is set to the controller's noRoof field, as
                        // in every full variant.
                        key = "shadowing-wgm",
                        available = true,
                        selected = false,
                        extend = new ConditionsVector()
                        {
                            vector = new Vector3Int(0, 1000, 0)
                        },
                        inOut = new ConditionsVector()
                        {
                            vector = new Vector3Int(170, 2000, 2000)
                        }
                    }
                },
                topFabric = defaultTopFabric,
                subs = new TopSub[]
                {
                    new TopSub()
                    {
                        // The single sub is keyed "Sottezza II". The multi-segment variants use
                        // "useSottezza2Left", "useSottezza2Mid" and "useSottezza2Right", so this
                        // key does not follow their prefix-and-side pattern. Its extend reaches y
                        // 3000, three times the 1000 of the top entry. Its own Led reuses the rear
                        // LED system's key "useLEDBack", but at distance 550 rather than 500.
                        key = "Sottezza II",
                        available = true,
                        selected = false,
                        extend = new ConditionsVector()
                        {
                            vector = new Vector3Int(0, 3000, 0)
                        },
                        inOut = new ConditionsVector()
                        {
                            vector = new Vector3Int(0, 2000, 2000)
                        },
                        led = new Led()
                        {
                            key = "useLEDBack",
                            available = true,
                            selected = false,
                            isOn = false,
                            distance = 550,
                            offset = 0
                        }
                    }
                },
                subFabric = defaultSubFabric,
                verticals = new Vertical[]
                {
                    new Vertical()
                    {
                        // Three verticals: two side entries that share the key
                        // "shadowing-vertitexSide" and start unavailable, then one available front
                        // entry keyed "shadowing-vertitex". Because the two sides share a key,
                        // only their position tells them apart. The front entry starts with inOut
                        // 1000, type 0 pointing at "rope" and form 0 pointing at "round", each the
                        // sole choice in its list, and its plus option is unavailable.
                        key = "shadowing-vertitexSide",
                        available = false,
                        selected = false,
                        plus = new BoolValue()
                        {
                            available = false,
                            selected = false,
                        }
                    },
                    new Vertical()
                    {
                        key = "shadowing-vertitexSide",
                        available = false,
                        selected = false,
                        plus = new BoolValue()
                        {
                            available = false,
                            selected = false,
                        }
                    },
                    new Vertical()
                    {
                        key = "shadowing-vertitex",
                        available = true,
                        selected = false,
                        inOut = 1000,
                        type = 0,
                        possibleTypes = new string[]
                        {
                            "rope",
                        },
                        form = 0,
                        possibleForms = new string[]
                        {
                            "round",
                        },
                        plus = new BoolValue()
                        {
                            available = false,
                            selected = false,
                        }
                    }
                },
                verticalFabric = defaultVerticalFabric
            },
            specials = new BoolValue[]
            {
                new BoolValue()
                {
                    // Three special options, all unavailable and unselected, so none of them can
                    // be picked when the variant is first built. The offset-eaves variant has five
                    // specials, so indexes 3 and 4 exist only there. A loop or fixed index over
                    // specials has to respect the length of the variant that is actually selected.
                    available = false,
                    selected = false
                },
                new BoolValue()
                {
                    available = false,
                    selected = false
                },
                new BoolValue()
                {
                    available = false,
                    selected = false
                },
            }
        };

        // Slot 1 is the two-segment offset-eaves variant, with a Left and a Right entry in each
        // per-segment array. It is the only variant with two depth vectors, two pillar sets built
        // in place of defaultPillarSet, four verticals and five specials. It also takes
        // doubleFrontUBE where the others take singleFrontUBE. No Plus copy is made of it, so its
        // settings do not reach any later slot.
        Terrazzas[1] = new Terrazza()
        {
            cat = 0,
            key = "typeAPentRoofOffsetEaves",
            index = 1,
            group = 0,
            color = defaultColor,
            model = originaleModel,
            // width min / central roof girder max
            widths = new ConditionsVector[]
            {
                new ConditionsVector()
                {
                    // Both widths cap y at maxOverallWidths[0] minus minWidth, so one side at its
                    // cap plus the other at minWidth adds up to exactly maxOverallWidths[0]. For
                    // example, with 9000 and 1000, y is 8000 and 8000 + 1000 = 9000. With both
                    // sides at the cap, the two widths together reach 16000 in that same example.
                    // z is 3000 on the left and 4000 on the right.
                    key = "widthLeft",
                    // cap at slopes roof girder
                    vector = new Vector3Int(minWidth, maxOverallWidths[0] - minWidth, 3000)
                },
                new ConditionsVector()
                {
                    key = "widthRight",
                    // cap at slopes roof girder
                    vector = new Vector3Int(minWidth, maxOverallWidths[0] - minWidth, 4000)
                }
            },
            bldgWalls = new ConditionsVector[] {
                new ConditionsVector() { key = "depthBackLeft", vector = new Vector3Int(0, 0, 0) },
                new ConditionsVector() { key = "depthBackRight", vector = new Vector3Int(0, 0, 0) },
            },
            depths = new ConditionsVector[]
            {
                new ConditionsVector()
                {
                    // Two depth vectors, one per segment, share the key "depthP", so only their
                    // position in the array separates them. The first has 4000 in z
                    // and the second has 3000, and both have x minWidth and y 6000. The back-wall
                    // depths just above, "depthBackLeft" and "depthBackRight", are all zero in
                    // this variant.
                    key = "depthP",
                    vector = new Vector3Int(minWidth, 6000, 4000)
                },
                new ConditionsVector()
                {
                    key = "depthP",
                    vector = new Vector3Int(minWidth, 6000, 3000)
                },
            },
            height = new ConditionsVector()
            {
                key = "height",
                vector = new Vector3Int(2000, 3000, defaultHeight)
            },
            heightFront = new ConditionsVector()
            {
                key = "heightFront",
                vector = new Vector3Int(1800, 2600, 2000)
            },
            roofGirder = new RoofGirder()
            {
                index = 1,
                types = new string[]{
                    "Type S",
                    "Type L"
                }
            },
            terrazzaPillars = new TerrazzaPillars()
            {
                typeIndex = 1,
                types = new string[]
                {
                    "square",
                    "round"
                },
                steelInGutter = new BoolValue()
                {
                    available = true,
                    selected = false
                },
                pillarSets = new PillarSet[]
                {
                    new PillarSet()
                    {
                        // Two pillar sets are built here, one per side, instead of using
                        // defaultPillarSet. Each count vector is x 2, y 8, z -1, and each set
                        // lists eight Pillar entries, the same number as y. useLeftRight is
                        // offered but off. Its leftRightKey "LeftEnablePillarRight" is mirrored by
                        // "RightEnablePillarLeft" in the right-hand set further down.
                        count = new ConditionsVector()
                        {
                            key = "nrOfPillarsLeft",
                            vector = new Vector3Int(2, 8, -1)
                        },
                        useLeftRight = new BoolValue()
                        {
                            available = true,
                            selected = false
                        },
                        leftRightKey = "LeftEnablePillarRight",
                        pillars = new Pillar[]
                        {
                            new Pillar()
                            {
                                // Each pillar starts with alignment unavailable, while its offset
                                // and discharge toggles are offered and off. sideOffset runs x
                                // -1000, y 1000, z 0. All eight pillars of both sets repeat these
                                // values, so at creation no pillar differs from another, and a
                                // default for a single pillar has to be written into that specific
                                // entry.
                                alignPillar = new BoolValue()
                                {
                                    available = false,
                                    selected = false
                                },
                                useOffset = new BoolValue()
                                {
                                    available = true,
                                    selected = false
                                },
                                sideOffset = new ConditionsVector()
                                {
                                    vector = new Vector3Int(-1000, 1000, 0)
                                },
                                useDischarge = new BoolValue()
                                {
                                    available = true,
                                    selected = false
                                }
                            },
                            new Pillar()
                            {
                                alignPillar = new BoolValue()
                                {
                                    available = false,
                                    selected = false
                                },
                                useOffset = new BoolValue()
                                {
                                    available = true,
                                    selected = false
                                },
                                sideOffset = new ConditionsVector()
                                {
                                    vector = new Vector3Int(-1000, 1000, 0)
                                },
                                useDischarge = new BoolValue()
                                {
                                    available = true,
                                    selected = false
                                }
                            },
                            new Pillar()
                            {
                                alignPillar = new BoolValue()
                                {
                                    available = false,
                                    selected = false
                                },
                                useOffset = new BoolValue()
                                {
                                    available = true,
                                    selected = false
                                },
                                sideOffset = new ConditionsVector()
                                {
                                    vector = new Vector3Int(-1000, 1000, 0)
                                },
                                useDischarge = new BoolValue()
                                {
                                    available = true,
                                    selected = false
                                }
                            },
                            new Pillar()
                            {
                                alignPillar = new BoolValue()
                                {
                                    available = false,
                                    selected = false
                                },
                                useOffset = new BoolValue()
                                {
                                    available = true,
                                    selected = false
                                },
                                sideOffset = new ConditionsVector()
                                {
                                    vector = new Vector3Int(-1000, 1000, 0)
                                },
                                useDischarge = new BoolValue()
                                {
                                    available = true,
                                    selected = false
                                }
                            },
                            new Pillar()
                            {
                                alignPillar = new BoolValue()
                                {
                                    available = false,
                                    selected = false
                                },
                                useOffset = new BoolValue()
                                {
                                    available = true,
                                    selected = false
                                },
                                sideOffset = new ConditionsVector()
                                {
                                    vector = new Vector3Int(-1000, 1000, 0)
                                },
                                useDischarge = new BoolValue()
                                {
                                    available = true,
                                    selected = false
                                }
                            },
                            new Pillar()
                            {
                                alignPillar = new BoolValue()
                                {
                                    available = false,
                                    selected = false
                                },
                                useOffset = new BoolValue()
                                {
                                    available = true,
                                    selected = false
                                },
                                sideOffset = new ConditionsVector()
                                {
                                    vector = new Vector3Int(-1000, 1000, 0)
                                },
                                useDischarge = new BoolValue()
                                {
                                    available = true,
                                    selected = false
                                }
                            },
                            new Pillar()
                            {
                                alignPillar = new BoolValue()
                                {
                                    available = false,
                                    selected = false
                                },
                                useOffset = new BoolValue()
                                {
                                    available = true,
                                    selected = false
                                },
                                sideOffset = new ConditionsVector()
                                {
                                    vector = new Vector3Int(-1000, 1000, 0)
                                },
                                useDischarge = new BoolValue()
                                {
                                    available = true,
                                    selected = false
                                }
                            },
                            new Pillar()
                            {
                                alignPillar = new BoolValue()
                                {
                                    available = false,
                                    selected = false
                                },
                                useOffset = new BoolValue()
                                {
                                    available = true,
                                    selected = false
                                },
                                sideOffset = new ConditionsVector()
                                {
                                    vector = new Vector3Int(-1000, 1000, 0)
                                },
                                useDischarge = new BoolValue()
                                {
                                    available = true,
                                    selected = false
                                }
                            }
                        }
                    },
                    new PillarSet()
                    {
                        count = new ConditionsVector()
                        {
                            key = "nrOfPillarsRight",
                            vector = new Vector3Int(2, 8, -1)
                        },
                        useLeftRight = new BoolValue()
                        {
                            available = true,
                            selected = false
                        },
                        leftRightKey = "RightEnablePillarLeft",
                        pillars = new Pillar[]
                        {
                            new Pillar()
                            {
                                // The right set's pillars repeat the left set's values field for
                                // field; the two sets differ only in the count key and in
                                // leftRightKey. Every Pillar and BoolValue is a separate new
                                // object, so a pillar selected on one side does not change its
                                // partner. A new default has to be written into both sets to keep
                                // the sides alike.
                                alignPillar = new BoolValue()
                                {
                                    available = false,
                                    selected = false
                                },
                                useOffset = new BoolValue()
                                {
                                    available = true,
                                    selected = false
                                },
                                sideOffset = new ConditionsVector()
                                {
                                    vector = new Vector3Int(-1000, 1000, 0)
                                },
                                useDischarge = new BoolValue()
                                {
                                    available = true,
                                    selected = false
                                }
                            },
                            new Pillar()
                            {
                                alignPillar = new BoolValue()
                                {
                                    available = false,
                                    selected = false
                                },
                                useOffset = new BoolValue()
                                {
                                    available = true,
                                    selected = false
                                },
                                sideOffset = new ConditionsVector()
                                {
                                    vector = new Vector3Int(-1000, 1000, 0)
                                },
                                useDischarge = new BoolValue()
                                {
                                    available = true,
                                    selected = false
                                }
                            },
                            new Pillar()
                            {
                                alignPillar = new BoolValue()
                                {
                                    available = false,
                                    selected = false
                                },
                                useOffset = new BoolValue()
                                {
                                    available = true,
                                    selected = false
                                },
                                sideOffset = new ConditionsVector()
                                {
                                    vector = new Vector3Int(-1000, 1000, 0)
                                },
                                useDischarge = new BoolValue()
                                {
                                    available = true,
                                    selected = false
                                }
                            },
                            new Pillar()
                            {
                                alignPillar = new BoolValue()
                                {
                                    available = false,
                                    selected = false
                                },
                                useOffset = new BoolValue()
                                {
                                    available = true,
                                    selected = false
                                },
                                sideOffset = new ConditionsVector()
                                {
                                    vector = new Vector3Int(-1000, 1000, 0)
                                },
                                useDischarge = new BoolValue()
                                {
                                    available = true,
                                    selected = false
                                }
                            },
                            new Pillar()
                            {
                                alignPillar = new BoolValue()
                                {
                                    available = false,
                                    selected = false
                                },
                                useOffset = new BoolValue()
                                {
                                    available = true,
                                    selected = false
                                },
                                sideOffset = new ConditionsVector()
                                {
                                    vector = new Vector3Int(-1000, 1000, 0)
                                },
                                useDischarge = new BoolValue()
                                {
                                    available = true,
                                    selected = false
                                }
                            },
                            new Pillar()
                            {
                                alignPillar = new BoolValue()
                                {
                                    available = false,
                                    selected = false
                                },
                                useOffset = new BoolValue()
                                {
                                    available = true,
                                    selected = false
                                },
                                sideOffset = new ConditionsVector()
                                {
                                    vector = new Vector3Int(-1000, 1000, 0)
                                },
                                useDischarge = new BoolValue()
                                {
                                    available = true,
                                    selected = false
                                }
                            },
                            new Pillar()
                            {
                                alignPillar = new BoolValue()
                                {
                                    available = false,
                                    selected = false
                                },
                                useOffset = new BoolValue()
                                {
                                    available = true,
                                    selected = false
                                },
                                sideOffset = new ConditionsVector()
                                {
                                    vector = new Vector3Int(-1000, 1000, 0)
                                },
                                useDischarge = new BoolValue()
                                {
                                    available = true,
                                    selected = false
                                }
                            },
                            new Pillar()
                            {
                                alignPillar = new BoolValue()
                                {
                                    available = false,
                                    selected = false
                                },
                                useOffset = new BoolValue()
                                {
                                    available = true,
                                    selected = false
                                },
                                sideOffset = new ConditionsVector()
                                {
                                    vector = new Vector3Int(-1000, 1000, 0)
                                },
                                useDischarge = new BoolValue()
                                {
                                    available = true,
                                    selected = false
                                }
                            }
                        }
                    }
                }
            },
            roofFrames = new ConditionsVector[]
            {
                new ConditionsVector()
                {
                    // Left roof frames are x 3, y 6, z 3 and right frames are x 4, y 8, z 4, so
                    // the two sides start and end at different counts. The wall-offset variant
                    // repeats this pair exactly. The balcony variant inserts a Mid vector equal to
                    // the left one between them.
                    key = "nrOfRoofframesLeft",
                    vector = new Vector3Int(3, 6, 3)
                },
                new ConditionsVector()
                {
                    key = "nrOfRoofframesRight",
                    vector = new Vector3Int(4, 8, 4)
                }
            },
            addOns = new AddOns()
            {
                bearings = new Bearing()
                {
                    available = true,
                    selected = false,
                    centers = new bool[]
                    {
                        false,
                        false
                    },
                    centerOffsets = new ConditionsVector[]
                    {
                        new ConditionsVector()
                        {
                            // Two bearing offsets, keyed Left and Right, each with x -2000, y
                            // 2000, z 0. They line up with the two false entries in centers
                            // above, left at index 0 and right at index 1. The unsuffixed
                            // "pillarOffset" key of the single-segment variant does not appear
                            // here.
                            key = "pillarOffsetLeft",
                            vector = new Vector3Int(-2000, 2000, 0)
                        },
                        new ConditionsVector()
                        {
                            key = "pillarOffsetRight",
                            vector = new Vector3Int(-2000, 2000, 0)
                        }
                    }
                },
                ledSystems = new Led[]
                {
                    new Led()
                    {
                        // There is still a single LED system keyed "useLEDBack" even with two
                        // segments, so ledSystems stays at one entry. The LEDs on the sub shading,
                        // by contrast, are split per side as "useLEDBackLeft" and
                        // "useLEDBackRight". distance 500 and offset 0 are the same as in the
                        // single-segment variant.
                        key = "useLEDBack",
                        available = true,
                        selected = false,
                        isOn = false,
                        distance = 500,
                        offset = 0
                    }
                },
                ledDesign = defaultLedDesign,
                heating = new Heating()
                {
                    type = 0,
                    allowedTypes = new int[]{ 0, 1 },
                    backCounts = new ConditionsVector[]
                    {
                        new ConditionsVector()
                        {
                            // Back heater counts are split into Left and Right vectors, each x 0,
                            // y 5, z 1, so each side has its own vector rather than one shared
                            // across the roof. Index 0 is left and index 1 is right, here and in
                            // the front counts. The heating type and allowedTypes stay single
                            // settings that cover both sides.
                            key = "tempuraCountBackLeft",
                            vector = new Vector3Int(0, 5, 1)
                        },
                        new ConditionsVector()
                        {
                            key = "tempuraCountBackRight",
                            vector = new Vector3Int(0, 5, 1)
                        }
                    },
                    frontCounts = new ConditionsVector[]
                    {
                        new ConditionsVector()
                        {
                            // Front counts keep the back counts' order and values. Editing a value
                            // for one side means touching the matching key in both arrays if the
                            // back and front are meant to stay equal.
                            key = "tempuraCountFrontLeft",
                            vector = new Vector3Int(0, 5, 1)
                        },
                        new ConditionsVector()
                        {
                            key = "tempuraCountFrontRight",
                            vector = new Vector3Int(0, 5, 1)
                        }
                    },
                    backHeight = new ConditionsVector()
                    {
                        vector = new Vector3Int(1000, defaultHeight, 2100)
                    }
                },
                roofVents = new RoofVents[]
                {
                    new RoofVents()
                    {
                        // Two vent rows, one per segment, each holding 24 toggles. The number of
                        // rows follows the segment count. The row length stays at 24 even though
                        // the two sides use different roof-frame vectors, 3, 6, 3 on the left and
                        // 4, 8, 4 on the right.
                        vents = new BoolValue[]
                        {
                            new BoolValue()
                            {
                                // The first row sits at index 0, in line with the left entries of
                                // widths, roof frames, bearing offsets and heater counts.
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                        }
                    },
                    new RoofVents()
                    {
                        vents = new BoolValue[]
                        {
                            new BoolValue()
                            {
                                // The second row repeats the first entry for entry. Each BoolValue
                                // is its own new object, so selecting a vent in one row leaves the
                                // other row unchanged.
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                        }
                    }
                },
                decor = null,
                ledStripe = null
            },
            walls = new ConditionsVector[]
            {
                new ConditionsVector()
                {
                    // Walls remain the same three-entry left, front, right set despite the two
                    // segments; they are not split per segment. ube after them is doubleFrontUBE,
                    // the only use of that field in this method.
                    key = "wallHeightLeft",
                    vector = new Vector3Int(0, wallMaxHeightSide, 0)
                },
                new ConditionsVector()
                {
                    key = "wallHeightFront",
                    vector = new Vector3Int(0, wallMaxHeightFront, 0)
                },
                new ConditionsVector()
                {
                    key = "wallHeightRight",
                    vector = new Vector3Int(0, wallMaxHeightSide, 0)
                }
            },
            ube = doubleFrontUBE,
            shadowing = new Shadowing()
            {
                roof = noRoof,
                verticals = new Vertical[]
                {
                    new Vertical()
                    {
                        // Four verticals here: the usual two unavailable side entries, then two
                        // available front entries, one more than any other variant has. Both front
                        // entries share the key "shadowing-vertitex", so only position separates
                        // them. verticals is listed before tops in this initializer, but each
                        // member is assigned on its own, so the order does not change the result.
                        key = "shadowing-vertitexSide",
                        available = false,
                        selected = false,
                        plus = new BoolValue()
                        {
                            available = false,
                            selected = false,
                        }
                    },
                    new Vertical()
                    {
                        key = "shadowing-vertitexSide",
                        available = false,
                        selected = false,
                        plus = new BoolValue()
                        {
                            available = false,
                            selected = false,
                        }
                    },
                    new Vertical()
                    {
                        key = "shadowing-vertitex",
                        available = true,
                        selected = false,
                        inOut = 1000,
                        type = 0,
                        possibleTypes = new string[]
                        {
                            "rope",
                        },
                        form = 0,
                        possibleForms = new string[]
                        {
                            "round",
                        },
                        plus = new BoolValue()
                        {
                            available = false,
                            selected = false,
                        }
                    },
                    new Vertical()
                    {
                        key = "shadowing-vertitex",
                        available = true,
                        selected = false,
                        inOut = 1000,
                        type = 0,
                        possibleTypes = new string[]
                        {
                            "rope",
                        },
                        form = 0,
                        possibleForms = new string[]
                        {
                            "round",
                        },
                        plus = new BoolValue()
                        {
                            available = false,
                            selected = false,
                        }
                    }
                },
                verticalFabric = defaultVerticalFabric,
                tops = new TopSub[]
                {
                    new TopSub()
                    {
                        // Tops split into "shadowing-wgm-left" and "shadowing-wgm-right", both
                        // with inOut x 0 instead of the 170 used by the single-segment top. y and
                        // z of inOut are 2000, and extend is x 0, y 1000, z 0 on both sides.
                        key = "shadowing-wgm-left",
                        available = true,
                        selected = false,
                        extend = new ConditionsVector()
                        {
                            vector = new Vector3Int(0, 1000, 0)
                        },
                        inOut = new ConditionsVector()
                        {
                            vector = new Vector3Int(0, 2000, 2000)
                        }
                    },
                    new TopSub()
                    {
                        key = "shadowing-wgm-right",
                        available = true,
                        selected = false,
                        extend = new ConditionsVector()
                        {
                            vector = new Vector3Int(0, 1000, 0)
                        },
                        inOut = new ConditionsVector()
                        {
                            vector = new Vector3Int(0, 2000, 2000)
                        }
                    }
                },
                topFabric = defaultTopFabric,
                subs = new TopSub[]
                {
                    new TopSub()
                    {
                        // Subs split into "useSottezza2Left" and "useSottezza2Right". Each has its
                        // own Led keyed for its side at distance 550, and its own extend reaching
                        // y 3000. The pairing with the tops is by index, left at 0 and right at 1,
                        // matching the width order.
                        key = "useSottezza2Left",
                        available = true,
                        selected = false,
                        extend = new ConditionsVector()
                        {
                            vector = new Vector3Int(0, 3000, 0)
                        },
                        inOut = new ConditionsVector()
                        {
                            vector = new Vector3Int(0, 2000, 2000)
                        },
                        led = new Led()
                        {
                            key = "useLEDBackLeft",
                            available = true,
                            selected = false,
                            isOn = false,
                            distance = 550,
                            offset = 0
                        }
                    },
                    new TopSub()
                    {
                        key = "useSottezza2Right",
                        available = true,
                        selected = false,
                        extend = new ConditionsVector()
                        {
                            vector = new Vector3Int(0, 3000, 0)
                        },
                        inOut = new ConditionsVector()
                        {
                            vector = new Vector3Int(0, 2000, 2000)
                        },
                        led = new Led()
                        {
                            key = "useLEDBackRight",
                            available = true,
                            selected = false,
                            isOn = false,
                            distance = 550,
                            offset = 0
                        }
                    }
                },
                subFabric = defaultSubFabric
            },
            specials = new BoolValue[]
            {
                new BoolValue()
                {
                    // Five specials, two more than the other full variants. All start unavailable
                    // and unselected, so the extra entries add positions without enabling anything
                    // new.
                    available = false,
                    selected = false
                },
                new BoolValue()
                {
                    available = false,
                    selected = false
                },
                new BoolValue()
                {
                    available = false,
                    selected = false
                },
                new BoolValue()
                {
                    available = false,
                    selected = false
                },
                new BoolValue()
                {
                    available = false,
                    selected = false
                }
            }
        };

        // Slot 2 is the two-segment wall-offset variant and the source of the Plus copy in slot
        // 10. It shares slot 1's Left and Right layout for widths, roof frames, bearings, heating,
        // vents, tops and subs. Unlike slot 1, it keeps one depth, defaultPillarSet,
        // singleFrontUBE, three verticals and three specials. The back walls are where it differs
        // most from slot 1.
        Terrazzas[2] = new Terrazza()
        {
            cat = 0,
            key = "typeAPentRoofWallOffset",
            index = 2,
            group = 0,
            color = defaultColor,
            model = originaleModel,
            // width min / central roof girder max
            widths = new ConditionsVector[]
            {
                new ConditionsVector()
                {
                    // Widths repeat slot 1 exactly: y is maxOverallWidths[0] minus minWidth on
                    // both sides, and z is 3000 on the left and 4000 on the right.
                    // The two variants build their own copies of these vectors, so keeping their
                    // caps equal means editing both initializers.
                    key = "widthLeft",
                    // cap at slopes roof girder
                    vector = new Vector3Int(minWidth, maxOverallWidths[0] - minWidth, 3000)
                },
                new ConditionsVector()
                {
                    key = "widthRight",
                    // cap at slopes roof girder
                    vector = new Vector3Int(minWidth, maxOverallWidths[0] - minWidth, 4000)
                }
            },
            bldgWalls = new ConditionsVector[] {
                new ConditionsVector() { key = "depthBackLeft", vector = new Vector3Int(0, 2000, 1000) },
                new ConditionsVector() { key = "depthBackRight", vector = new Vector3Int(0, 2000, 2000) },
            },
            depths = new ConditionsVector[]
            {
                new ConditionsVector()
                {
                    // One depth vector serves both segments, with 4000 in z. Slot 1's
                    // back-wall depths are all zero, but the two back walls above carry y
                    // 2000, with z 1000 on the left and 2000 on the right. The Plus copy
                    // in slot 10 inherits these back-wall settings unchanged.
                    key = "depthP",
                    vector = new Vector3Int(minWidth, 6000, 4000)
                },
            },
            height = new ConditionsVector()
            {
                key = "height",
                vector = new Vector3Int(2000, 3000, defaultHeight)
            },
            heightFront = new ConditionsVector()
            {
                key = "heightFront",
                vector = new Vector3Int(1800, 2600, 2000)
            },
            roofGirder = new RoofGirder()
            {
                index = 1,
                types = new string[]{
                    "Type S",
                    "Type L"
                }
            },
            terrazzaPillars = new TerrazzaPillars()
            {
                typeIndex = 1,
                types = new string[]
                {
                    "square",
                    "round"
                },
                steelInGutter = new BoolValue()
                {
                    available = true,
                    selected = false
                },
                pillarSets = new PillarSet[]
                {
                    defaultPillarSet
                }
            },
            roofFrames = new ConditionsVector[]
            {
                new ConditionsVector()
                {
                    // Roof frames repeat slot 1: left x 3, y 6, z 3 and right x 4, y 8, z 4. They
                    // are built here as separate vectors rather than taken from slot 1.
                    key = "nrOfRoofframesLeft",
                    vector = new Vector3Int(3, 6, 3)
                },
                new ConditionsVector()
                {
                    key = "nrOfRoofframesRight",
                    vector = new Vector3Int(4, 8, 4)
                }
            },
            addOns = new AddOns()
            {
                bearings = new Bearing()
                {
                    available = true,
                    selected = false,
                    centers = new bool[]
                    {
                        false,
                        false
                    },
                    centerOffsets = new ConditionsVector[]
                    {
                        new ConditionsVector()
                        {
                            // Offsets for the two bearings, left then right, each x -2000, y
                            // 2000, z 0. They are paired by index with the two false centers
                            // flags above.
                            key = "pillarOffsetLeft",
                            vector = new Vector3Int(-2000, 2000, 0)
                        },
                        new ConditionsVector()
                        {
                            key = "pillarOffsetRight",
                            vector = new Vector3Int(-2000, 2000, 0)
                        }
                    }
                },
                ledSystems = new Led[]
                {
                    new Led()
                    {
                        // One rear LED system for the whole variant, as in slot 1, at distance
                        // 500. It does not split per side even though the sub LEDs do.
                        key = "useLEDBack",
                        available = true,
                        selected = false,
                        isOn = false,
                        distance = 500,
                        offset = 0
                    }
                },
                ledDesign = defaultLedDesign,
                heating = new Heating()
                {
                    type = 0,
                    allowedTypes = new int[]{ 0, 1 },
                    backCounts = new ConditionsVector[]
                    {
                        new ConditionsVector()
                        {
                            // Back counts for the two sides, in the same Left, Right order as the
                            // widths, each x 0, y 5, z 1.
                            key = "tempuraCountBackLeft",
                            vector = new Vector3Int(0, 5, 1)
                        },
                        new ConditionsVector()
                        {
                            key = "tempuraCountBackRight",
                            vector = new Vector3Int(0, 5, 1)
                        }
                    },
                    frontCounts = new ConditionsVector[]
                    {
                        new ConditionsVector()
                        {
                            // Front counts mirror the back counts. backHeight below is again a
                            // single unkeyed vector shared by both sides.
                            key = "tempuraCountFrontLeft",
                            vector = new Vector3Int(0, 5, 1)
                        },
                        new ConditionsVector()
                        {
                            key = "tempuraCountFrontRight",
                            vector = new Vector3Int(0, 5, 1)
                        }
                    },
                    backHeight = new ConditionsVector()
                    {
                        vector = new Vector3Int(1000, defaultHeight, 2100)
                    }
                },
                roofVents = new RoofVents[]
                {
                    new RoofVents()
                    {
                        // Two vent rows, one per segment, each 24 toggles long and all offered but
                        // unselected.
                        vents = new BoolValue[]
                        {
                            new BoolValue()
                            {
                                // The first row, at index 0, sits alongside the left width and the
                                // left roof frames.
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                        }
                    },
                    new RoofVents()
                    {
                        vents = new BoolValue[]
                        {
                            new BoolValue()
                            {
                                // The second row is a separate set of objects with the same
                                // starting values as the first. Changing one row's entries does
                                // not affect the other row.
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                        }
                    }
                },
                decor = null,
                ledStripe = null
            },
            walls = new ConditionsVector[]
            {
                new ConditionsVector()
                {
                    // The same left, front, right wall set as every other full variant, followed
                    // by singleFrontUBE rather than the double front used by slot 1.
                    key = "wallHeightLeft",
                    vector = new Vector3Int(0, wallMaxHeightSide, 0)
                },
                new ConditionsVector()
                {
                    key = "wallHeightFront",
                    vector = new Vector3Int(0, wallMaxHeightFront, 0)
                },
                new ConditionsVector()
                {
                    key = "wallHeightRight",
                    vector = new Vector3Int(0, wallMaxHeightSide, 0)
                }
            },
            ube = singleFrontUBE,
            shadowing = new Shadowing()
            {
                roof = noRoof,
                verticals = new Vertical[]
                {
                    new Vertical()
                    {
                        // Three verticals, not four as in slot 1: two unavailable side entries
                        // under "shadowing-vertitexSide" and one available front entry with the
                        // rope type and round form. Only this single front entry can start out
                        // selectable.
                        key = "shadowing-vertitexSide",
                        available = false,
                        selected = false,
                        plus = new BoolValue()
                        {
                            available = false,
                            selected = false,
                        }
                    },
                    new Vertical()
                    {
                        key = "shadowing-vertitexSide",
                        available = false,
                        selected = false,
                        plus = new BoolValue()
                        {
                            available = false,
                            selected = false,
                        }
                    },
                    new Vertical()
                    {
                        key = "shadowing-vertitex",
                        available = true,
                        selected = false,
                        inOut = 1000,
                        type = 0,
                        possibleTypes = new string[]
                        {
                            "rope",
                        },
                        form = 0,
                        possibleForms = new string[]
                        {
                            "round",
                        },
                        plus = new BoolValue()
                        {
                            available = false,
                            selected = false,
                        }
                    }
                },
                verticalFabric = defaultVerticalFabric,
                tops = new TopSub[]
                {
                    new TopSub()
                    {
                        // Tops split left and right with inOut x 0 and extend up to y 1000,
                        // matching slot 1 value for value.
                        key = "shadowing-wgm-left",
                        available = true,
                        selected = false,
                        extend = new ConditionsVector()
                        {
                            vector = new Vector3Int(0, 1000, 0)
                        },
                        inOut = new ConditionsVector()
                        {
                            vector = new Vector3Int(0, 2000, 2000)
                        }
                    },
                    new TopSub()
                    {
                        key = "shadowing-wgm-right",
                        available = true,
                        selected = false,
                        extend = new ConditionsVector()
                        {
                            vector = new Vector3Int(0, 1000, 0)
                        },
                        inOut = new ConditionsVector()
                        {
                            vector = new Vector3Int(0, 2000, 2000)
                        }
                    }
                },
                topFabric = defaultTopFabric,
                subs = new TopSub[]
                {
                    new TopSub()
                    {
                        // Subs split left and right, each with its own Led at distance 550 and
                        // extend up to y 3000, matching slot 1.
                        key = "useSottezza2Left",
                        available = true,
                        selected = false,
                        extend = new ConditionsVector()
                        {
                            vector = new Vector3Int(0, 3000, 0)
                        },
                        inOut = new ConditionsVector()
                        {
                            vector = new Vector3Int(0, 2000, 2000)
                        },
                        led = new Led()
                        {
                            key = "useLEDBackLeft",
                            available = true,
                            selected = false,
                            isOn = false,
                            distance = 550,
                            offset = 0
                        }
                    },
                    new TopSub()
                    {
                        key = "useSottezza2Right",
                        available = true,
                        selected = false,
                        extend = new ConditionsVector()
                        {
                            vector = new Vector3Int(0, 3000, 0)
                        },
                        inOut = new ConditionsVector()
                        {
                            vector = new Vector3Int(0, 2000, 2000)
                        },
                        led = new Led()
                        {
                            key = "useLEDBackRight",
                            available = true,
                            selected = false,
                            isOn = false,
                            distance = 550,
                            offset = 0
                        }
                    }
                },
                subFabric = defaultSubFabric
            },
            specials = new BoolValue[]
            {
                new BoolValue()
                {
                    // Three specials, all unavailable, the same count as the single-segment and
                    // balcony variants.
                    available = false,
                    selected = false
                },
                new BoolValue()
                {
                    available = false,
                    selected = false
                },
                new BoolValue()
                {
                    available = false,
                    selected = false
                }
            }
        };

        // Slot 3 is the three-segment balcony-cutout variant and the source of the Plus copy in
        // slot 11. Every per-segment array has three entries in Left, Mid, Right order. model is
        // assigned after roofGirder rather than after color. Initializer members are set one at a
        // time and do not depend on each other, so this placement changes nothing.
        Terrazzas[3] = new Terrazza()
        {
            cat = 0,
            key = "typeAPentRoofBalconyCutout",
            index = 3,
            group = 0,
            color = defaultColor,
            // width min / central roof girder max
            widths = new ConditionsVector[]
            {
                new ConditionsVector()
                {
                    // All three widths cap y at maxOverallWidths[0] minus 4000, not
                    // minus minWidth, so here the caps follow the literal 4000 instead of the
                    // minimum width. For instance, with 9000, y is 5000. Left and Mid
                    // take z 3000, and Right takes 4000. The same cap applies to all
                    // three segments.
                    key = "widthLeft",
                    // cap at slopes roof girder
                    vector = new Vector3Int(minWidth, maxOverallWidths[0] - 4000, 3000)
                },
                new ConditionsVector()
                {
                    key = "widthMid",
                    // cap at slopes roof girder
                    vector = new Vector3Int(minWidth, maxOverallWidths[0] - 4000, 3000)
                },
                new ConditionsVector()
                {
                    key = "widthRight",
                    // cap at slopes roof girder
                    vector = new Vector3Int(minWidth, maxOverallWidths[0] - 4000, 4000)
                }
            },
            bldgWalls = new ConditionsVector[] {
                new ConditionsVector() { key = "depthBackLeft", vector = new Vector3Int(0, 2000, 1000) },
                new ConditionsVector() { key = "depthBackMid", vector = new Vector3Int(0, 2000, 0) },
                new ConditionsVector() { key = "depthBackRight", vector = new Vector3Int(0, 2000, 2000) },
            },
            depths = new ConditionsVector[]
            {
                new ConditionsVector()
                {
                    // One depth serves all three segments. The three back walls above have y
                    // 2000, with z 1000 on the left, 0 in the middle and 2000 on the
                    // right. The middle back wall therefore starts at zero depth, while the outer
                    // two do not.
                    key = "depthP",
                    vector = new Vector3Int(minWidth, 6000, 4000)
                },
            },
            height = new ConditionsVector()
            {
                key = "height",
                vector = new Vector3Int(2000, 3000, defaultHeight)
            },
            heightFront = new ConditionsVector()
            {
                key = "heightFront",
                vector = new Vector3Int(1800, 2600, 2000)
            },
            roofGirder = new RoofGirder()
            {
                index = 1,
                types = new string[]{
                    "Type S",
                    "Type L"
                }
            },
            model = originaleModel,
            terrazzaPillars = new TerrazzaPillars()
            {
                typeIndex = 1,
                types = new string[]
                {
                    "square",
                    "round"
                },
                steelInGutter = new BoolValue()
                {
                    available = true,
                    selected = false
                },
                pillarSets = new PillarSet[]
                {
                    defaultPillarSet
                }
            },
            roofFrames = new ConditionsVector[]
            {
                new ConditionsVector()
                {
                    // Left and Mid roof frames both use x 3, y 6, z 3, and Right uses x 4, y 8, z
                    // 4. As in the two-segment variants, the larger setting appears only on the
                    // right side.
                    key = "nrOfRoofframesLeft",
                    vector = new Vector3Int(3, 6, 3)
                },
                new ConditionsVector()
                {
                    key = "nrOfRoofframesMid",
                    vector = new Vector3Int(3, 6, 3)
                },
                new ConditionsVector()
                {
                    key = "nrOfRoofframesRight",
                    vector = new Vector3Int(4, 8, 4)
                }
            },
            addOns = new AddOns()
            {
                bearings = new Bearing()
                {
                    available = true,
                    selected = false,
                    centers = new bool[]
                    {
                        false,
                        false,
                        false
                    },
                    centerOffsets = new ConditionsVector[]
                    {
                        new ConditionsVector()
                        {
                            // Three bearing offsets, Left, Mid and Right, all x -2000, y 2000,
                            // z 0. They are paired by index with the three false centers flags.
                            key = "pillarOffsetLeft",
                            vector = new Vector3Int(-2000, 2000, 0)
                        },
                        new ConditionsVector()
                        {
                            key = "pillarOffsetMid",
                            vector = new Vector3Int(-2000, 2000, 0)
                        },
                        new ConditionsVector()
                        {
                            key = "pillarOffsetRight",
                            vector = new Vector3Int(-2000, 2000, 0)
                        }
                    }
                },
                ledSystems = new Led[]
                {
                    new Led()
                    {
                        // Still one rear LED system even with three segments, at distance 500.
                        // Only the sub LEDs split per segment.
                        key = "useLEDBack",
                        available = true,
                        selected = false,
                        isOn = false,
                        distance = 500,
                        offset = 0
                    }
                },
                ledDesign = defaultLedDesign,
                heating = new Heating()
                {
                    type = 0,
                    allowedTypes = new int[]{ 0, 1 },
                    backCounts = new ConditionsVector[]
                    {
                        new ConditionsVector()
                        {
                            // Three back counts, keyed Left, Mid and Right, each x 0, y 5, z 1.
                            // Each segment has its own count vector.
                            key = "tempuraCountBackLeft",
                            vector = new Vector3Int(0, 5, 1)
                        },
                        new ConditionsVector()
                        {
                            key = "tempuraCountBackMid",
                            vector = new Vector3Int(0, 5, 1)
                        },
                        new ConditionsVector()
                        {
                            key = "tempuraCountBackRight",
                            vector = new Vector3Int(0, 5, 1)
                        }
                    },
                    frontCounts = new ConditionsVector[]
                    {
                        new ConditionsVector()
                        {
                            // Three front counts in the same order and with the same values as the
                            // back counts.
                            key = "tempuraCountFrontLeft",
                            vector = new Vector3Int(0, 5, 1)
                        },
                        new ConditionsVector()
                        {
                            key = "tempuraCountFrontMid",
                            vector = new Vector3Int(0, 5, 1)
                        },
                        new ConditionsVector()
                        {
                            key = "tempuraCountFrontRight",
                            vector = new Vector3Int(0, 5, 1)
                        }
                    },
                    backHeight = new ConditionsVector()
                    {
                        vector = new Vector3Int(1000, defaultHeight, 2100)
                    }
                },
                roofVents = new RoofVents[]
                {
                    new RoofVents()
                    {
                        // Three vent rows, one per segment, each with 24 toggles, for 72 vent
                        // toggles across the variant.
                        vents = new BoolValue[]
                        {
                            new BoolValue()
                            {
                                // First row, index 0, alongside the left width and the left roof
                                // frames.
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                        }
                    },
                    new RoofVents()
                    {
                        vents = new BoolValue[]
                        {
                            new BoolValue()
                            {
                                // Second row, index 1, alongside the Mid entries of widths, roof
                                // frames and heater counts.
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                        }
                    },
                    new RoofVents()
                    {
                        vents = new BoolValue[]
                        {
                            new BoolValue()
                            {
                                // Third row, index 2, alongside the Right entries. Like the other
                                // rows, its objects are separate from those of the other rows.
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                            new BoolValue()
                            {
                                available = true,
                                selected = false,
                            },
                        }
                    }
                },
                decor = null,
                ledStripe = null
            },
            walls = new ConditionsVector[]
            {
                new ConditionsVector()
                {
                    // Walls remain the fixed left, front, right set even with three segments,
                    // followed by singleFrontUBE.
                    key = "wallHeightLeft",
                    vector = new Vector3Int(0, wallMaxHeightSide, 0)
                },
                new ConditionsVector()
                {
                    key = "wallHeightFront",
                    vector = new Vector3Int(0, wallMaxHeightFront, 0)
                },
                new ConditionsVector()
                {
                    key = "wallHeightRight",
                    vector = new Vector3Int(0, wallMaxHeightSide, 0)
                }
            },
            ube = singleFrontUBE,
            shadowing = new Shadowing()
            {
                roof = noRoof,
                tops = new TopSub[]
                {
                    new TopSub()
                    {
                        // The middle top is keyed "shadowing-wgm-center", while the middle sub
                        // below uses "Mid" in "useSottezza2Mid", so the two arrays spell the
                        // middle segment differently. All three tops keep inOut x 0, y and z
                        // 2000, and extend up to y 1000.
                        key = "shadowing-wgm-left",
                        available = true,
                        selected = false,
                        extend = new ConditionsVector()
                        {
                            vector = new Vector3Int(0, 1000, 0)
                        },
                        inOut = new ConditionsVector()
                        {
                            vector = new Vector3Int(0, 2000, 2000)
                        }
                    },
                    new TopSub()
                    {
                        key = "shadowing-wgm-center",
                        available = true,
                        selected = false,
                        extend = new ConditionsVector()
                        {
                            vector = new Vector3Int(0, 1000, 0)
                        },
                        inOut = new ConditionsVector()
                        {
                            vector = new Vector3Int(0, 2000, 2000)
                        }
                    },
                    new TopSub()
                    {
                        key = "shadowing-wgm-right",
                        available = true,
                        selected = false,
                        extend = new ConditionsVector()
                        {
                            vector = new Vector3Int(0, 1000, 0)
                        },
                        inOut = new ConditionsVector()
                        {
                            vector = new Vector3Int(0, 2000, 2000)
                        }
                    }
                },
                topFabric = defaultTopFabric,
                subs = new TopSub[]
                {
                    new TopSub()
                    {
                        // Three subs, Left, Mid and Right, each with its own Led keyed
                        // "useLEDBackLeft", "useLEDBackMid" or "useLEDBackRight" at distance 550,
                        // and each with extend up to y 3000.
                        key = "useSottezza2Left",
                        available = true,
                        selected = false,
                        extend = new ConditionsVector()
                        {
                            vector = new Vector3Int(0, 3000, 0)
                        },
                        inOut = new ConditionsVector()
                        {
                            vector = new Vector3Int(0, 2000, 2000)
                        },
                        led = new Led()
                        {
                            key = "useLEDBackLeft",
                            available = true,
                            selected = false,
                            isOn = false,
                            distance = 550,
                            offset = 0
                        }
                    },
                    new TopSub()
                    {
                        key = "useSottezza2Mid",
                        available = true,
                        selected = false,
                        extend = new ConditionsVector()
                        {
                            vector = new Vector3Int(0, 3000, 0)
                        },
                        inOut = new ConditionsVector()
                        {
                            vector = new Vector3Int(0, 2000, 2000)
                        },
                        led = new Led()
                        {
                            key = "useLEDBackMid",
                            available = true,
                            selected = false,
                            isOn = false,
                            distance = 550,
                            offset = 0
                        }
                    },
                    new TopSub()
                    {
                        key = "useSottezza2Right",
                        available = true,
                        selected = false,
                        extend = new ConditionsVector()
                        {
                            vector = new Vector3Int(0, 3000, 0)
                        },
                        inOut = new ConditionsVector()
                        {
                            vector = new Vector3Int(0, 2000, 2000)
                        },
                        led = new Led()
                        {
                            key = "useLEDBackRight",
                            available = true,
                            selected = false,
                            isOn = false,
                            distance = 550,
                            offset = 0
                        }
                    }
                },
                subFabric = defaultSubFabric,
                verticals = new Vertical[]
                {
                    new Vertical()
                    {
                        // Verticals stay at three entries even though the roof has three segments:
                        // two unavailable side entries and one available front entry. Verticals
                        // are not split per segment.
                        key = "shadowing-vertitexSide",
                        available = false,
                        selected = false,
                        plus = new BoolValue()
                        {
                            available = false,
                            selected = false,
                        }
                    },
                    new Vertical()
                    {
                        key = "shadowing-vertitexSide",
                        available = false,
                        selected = false,
                        plus = new BoolValue()
                        {
                            available = false,
                            selected = false,
                        }
                    },
                    new Vertical()
                    {
                        key = "shadowing-vertitex",
                        available = true,
                        selected = false,
                        inOut = 1000,
                        type = 0,
                        possibleTypes = new string[]
                        {
                            "rope",
                        },
                        form = 0,
                        possibleForms = new string[]
                        {
                            "round",
                        },
                        plus = new BoolValue()
                        {
                            available = false,
                            selected = false,
                        }
                    }
                },
                verticalFabric = defaultVerticalFabric
            },
            specials = new BoolValue[]
            {
                new BoolValue()
                {
                    // Three specials, all unavailable. The Plus copy in slot 11 inherits them as
                    // they are.
                    available = false,
                    selected = false
                },
                new BoolValue()
                {
                    available = false,
                    selected = false
                },
                new BoolValue()
                {
                    available = false,
                    selected = false
                }
            }
        };

        // Slots 4 to 8 set only cat, key, index, group, color and model. Every other member keeps
        // whatever Terrazza itself gives it, so these five slots get no widths, pillars, add-ons
        // or shading from this method.
        Terrazzas[4] = new Terrazza()
        {
            cat = 0,
            key = "typeN",
            index = 4,
            group = 0,
            color = defaultColor,
            model = originaleModel
        };
        // Same minimal fields as slot 4, under the key "typeR". No Plus copy is made of it.
        Terrazzas[5] = new Terrazza()
        {
            cat = 0,
            key = "typeR",
            index = 5,
            group = 0,
            color = defaultColor,
            model = originaleModel
        };
        // Minimal entry keyed "typeAPentRoofSlopesWall". Like the other minimal entries, it is in
        // group 0 and uses originaleModel.
        Terrazzas[6] = new Terrazza()
        {
            cat = 0,
            key = "typeAPentRoofSlopesWall",
            index = 6,
            group = 0,
            color = defaultColor,
            model = originaleModel
        };
        // Minimal entry keyed "typeAPentRoofSlopesEave" at index 7. It sets the same six members
        // as the other minimal entries.
        Terrazzas[7] = new Terrazza()
        {
            cat = 0,
            key = "typeAPentRoofSlopesEave",
            index = 7,
            group = 0,
            color = defaultColor,
            model = originaleModel
        };
        // The last minimal entry, keyed "typeL" at index 8. The slots after it, 9 to 11, hold the
        // Plus copies.
        Terrazzas[8] = new Terrazza()
        {
            cat = 0,
            key = "typeL",
            index = 8,
            group = 0,
            color = defaultColor,
            model = originaleModel
        };

        // plus model with roof overhang conditions
        ProductModel plusModel = new ProductModel()
        {
            index = 1,
            types = new string[]
            {
                "Originale",
                "Plus"
            },
            roofOverhangs = new ConditionsVector[]
            {
                new ConditionsVector()
                {
                    // plusModel's index 1 selects "Plus" from its two-entry types list. It is the
                    // only model built in this method with a roofOverhangs entry: one vector keyed
                    // "roofOverhang" with x 0, y 1000, z 500. It must exist before the copies
                    // below are given it.
                    key = "roofOverhang",
                    vector = new Vector3Int(0, 1000, 500)
                }
            }
        };

        // add Plus duplicates of terrazzas 0, 2 and 3
        Terrazzas[9] = (Terrazza)Terrazzas[0].Clone();
        // Index is set explicitly so that the copy's index equals its slot, 9, whatever value the
        // clone started with. This keeps index equal to array position across all twelve slots.
        Terrazzas[9].index = 9;
        // group 1 lines up by position with "Terrazza_Plus", the second name passed to
        // CreateTerrazzaUI. The source slots stay in group 0, which lines up with "Terrazza".
        Terrazzas[9].group = 1;
        // Swapping the model is what sets slot 9 apart from slot 0. Its cat, key and all sizing,
        // add-on and shading settings are whatever the clone returned.
        Terrazzas[9].model = plusModel;

        // Slot 10 is cloned from slot 2, so slot 2 has to be filled first. Reading it while it was
        // still null would throw a NullReferenceException at this call.
        Terrazzas[10] = (Terrazza)Terrazzas[2].Clone();
        // Index set to the copy's own slot, 10.
        Terrazzas[10].index = 10;
        Terrazzas[10].group = 1;
        // The same plusModel as slots 9 and 11.
        Terrazzas[10].model = plusModel;

        // Slot 11 is cloned from the three-segment slot 3, so it carries every three-entry array.
        // The index, group and model lines below are the only values changed here.
        Terrazzas[11] = (Terrazza)Terrazzas[3].Clone();
        // Index set to the copy's own slot, 11.
        Terrazzas[11].index = 11;
        Terrazzas[11].group = 1;
        Terrazzas[11].model = plusModel;

        // create menu
        if (includeUI)
        {
            // Runs only after every slot, the Plus copies included, has been written. The two
            // group names, TerrazzaGroupIcons and TerrazzaIcons are passed on as they are. When
            // includeUI is false, the table is built but no menu is made.
            CreateTerrazzaUI(new string[] { "Terrazza", "Terrazza_Plus" },
                TerrazzaGroupIcons,
                TerrazzaIcons);
        }
    }
}
