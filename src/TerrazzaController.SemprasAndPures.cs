/*
 * Builds the Sempra and Pure product tables in the controller's Terrazzas field and hands each one
 * to the menu code. The Sempra path reuses the Originale table. It builds all twelve slots without
 * a menu, rewrites the slots it supports in place, and only then creates the Sempra menu, so the
 * menu sees the changed values. The Pure path throws away any earlier table, writes a single
 * hand-built variant and passes it to BuildUI as a one-group list. Each path replaces the table
 * left by the other, so only the one called last is current.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public partial class TerrazzaController : MonoBehaviour
{
    /// <summary>
    /// Only cat, widths, pillar types, verticals and allowed heating types change here. Depths,
    /// roof frames, bearings, vents and the other per-segment arrays stay as CreateTerrazzas sized
    /// them.
    /// </summary>
    public void CreateSempras()
    {
        // fist we create Terrazza structure (lots of sets) to work with
        CreateTerrazzas(false);

        // then we adjust needs and add our products so UI generation can append them later
        for (var i = 0; i < terrazzaCount; i++)
        {
            // Slots 4 to 8 are the entries CreateTerrazzas fills with identity, colour and model
            // only. Skipping them leaves them at cat 0 with none of the changes below.
            if ((i >= 4 && i <= 8)) continue;

            // Category 1 is set on every slot the loop keeps, the Plus copies in slots 9 to 11
            // included.
            Terrazzas[i].cat = 1;

            // Each case writes as many width vectors as the slot has segments, which keeps them in
            // step with the roof frames, bearing offsets and vent rows that CreateTerrazzas built
            // for that slot. Slot 1 has no Plus copy, so case 1 stands alone.
            switch (i)
            {
                case 0:
                case 9: // single floor
                    // The single width keeps the unsuffixed key and caps y at the literal 7000,
                    // which equals maxOverallWidths[1] but is not read from it.
                    Terrazzas[i].widths = new[]
                    {
                        new ConditionsVector
                        {
                            key = "width",
                            vector = new Vector3Int(minWidth, 7000, 4000)
                        }
                    };
                    break;
                case 1:
                    // Both sides cap y at maxOverallWidths[1] minus minWidth. With a minWidth of
                    // 1000 that gives 6000, so one side at its cap plus the other at its minimum
                    // adds up to 7000.
                    Terrazzas[i].widths = new[]
                    {
                        new ConditionsVector
                        {
                            key = "widthLeft",
                            vector = new Vector3Int(minWidth, maxOverallWidths[1] - minWidth, 3000)
                        },
                        new ConditionsVector
                        {
                            key = "widthRight",
                            vector = new Vector3Int(minWidth, maxOverallWidths[1] - minWidth, 4000)
                        }
                    };
                    break;
                case 2:
                case 10: // 2 floor
                    // This is the same pair as case 1, but built as new vectors, so editing one
                    // case leaves the other unchanged.
                    Terrazzas[i].widths = new[]
                    {
                        new ConditionsVector
                        {
                            key = "widthLeft",
                            vector = new Vector3Int(minWidth, maxOverallWidths[1] - minWidth, 3000)
                        },
                        new ConditionsVector
                        {
                            key = "widthRight",
                            vector = new Vector3Int(minWidth, maxOverallWidths[1] - minWidth, 4000)
                        }
                    };
                    break;
                case 3:
                case 11: // 3 floor
                    // All three segments cap y at maxOverallWidths[1] minus 4000, which is 3000.
                    // The Originale balcony variant reads entry 0 (14000) and gets 10000. Left and
                    // Mid carry minWidth in z, and Right carries 3000.
                    Terrazzas[i].widths = new[]
                    {
                        new ConditionsVector
                        {
                            key = "widthLeft",
                            vector = new Vector3Int(minWidth, maxOverallWidths[1] - 4000, minWidth)
                        },
                        new ConditionsVector
                        {
                            key = "widthMid",
                            vector = new Vector3Int(minWidth, maxOverallWidths[1] - 4000, minWidth)
                        },
                        new ConditionsVector
                        {
                            key = "widthRight",
                            vector = new Vector3Int(minWidth, maxOverallWidths[1] - 4000, 3000)
                        }
                    };
                    break;
            }

            // Only "square" is offered, so typeIndex is reset to 0. Keeping the Originale index 1
            // would point past the end of this one-entry list.
            Terrazzas[i].terrazzaPillars.typeIndex = 0;
            Terrazzas[i].terrazzaPillars.types = new[] {"square"};

            // The test reads the stored index, not i. CreateTerrazzas sets index equal to the
            // slot, so this matches slot 1, the offset-eaves variant that already had four
            // verticals.
            if (Terrazzas[i].index == 1)
            {
                // Unlike the Originale defaults, the side entries are available here. Every entry
                // offers three types and two forms and starts at type 0 and form 0, the first of
                // each, while plus stays unavailable.
                Terrazzas[i].shadowing.verticals = new[]
                {
                    new Vertical
                    {
                        key = "shadowing-vertitexSide",
                        available = true,
                        selected = false,
                        inOut = 1000
                        , type = 0, possibleTypes = new[] {"Zip", "rail", "rope"}
                        , form = 0, possibleForms = new[] {"square", "round"},
                        plus = new BoolValue {available = false, selected = false}
                    },
                    new Vertical
                    {
                        key = "shadowing-vertitexSide",
                        available = true,
                        selected = false,
                        inOut = 1000
                        , type = 0, possibleTypes = new[] {"Zip", "rail", "rope"}
                        , form = 0, possibleForms = new[] {"square", "round"},
                        plus = new BoolValue {available = false, selected = false}
                    },
                    new Vertical
                    {
                        key = "shadowing-vertitex",
                        available = true,
                        selected = false,
                        inOut = 1000
                        , type = 0, possibleTypes = new[] {"Zip", "rail", "rope"}
                        , form = 0, possibleForms = new[] {"square", "round"},
                        plus = new BoolValue {available = false, selected = false}
                    },
                    new Vertical
                    {
                        key = "shadowing-vertitex",
                        available = true,
                        selected = false,
                        inOut = 1000
                        , type = 0, possibleTypes = new[] {"Zip", "rail", "rope"}
                        , form = 0, possibleForms = new[] {"square", "round"},
                        plus = new BoolValue {available = false, selected = false}
                    }
                }; // removing the last two for double gable
            }
            else
            {
                // There are three entries, two sides and then the front, the same vertical count
                // the other kept slots got from CreateTerrazzas.
                Terrazzas[i].shadowing.verticals = new[]
                {
                    new Vertical
                    {
                        key = "shadowing-vertitexSide",
                        available = true,
                        selected = false,
                        inOut = 1000
                        , type = 0, possibleTypes = new[] {"Zip", "rail", "rope"}
                        , form = 0, possibleForms = new[] {"square", "round"},
                        plus = new BoolValue {available = false, selected = false}
                    },
                    new Vertical
                    {
                        key = "shadowing-vertitexSide",
                        available = true,
                        selected = false,
                        inOut = 1000
                        , type = 0, possibleTypes = new[] {"Zip", "rail", "rope"}
                        , form = 0, possibleForms = new[] {"square", "round"},
                        plus = new BoolValue {available = false, selected = false}
                    },
                    new Vertical
                    {
                        key = "shadowing-vertitex",
                        available = true,
                        selected = false,
                        inOut = 1000
                        , type = 0, possibleTypes = new[] {"Zip", "rail", "rope"}
                        , form = 0, possibleForms = new[] {"square", "round"},
                        plus = new BoolValue {available = false, selected = false}
                    }
                };
            }

            // CreateTerrazzas starts heating at type 0, which is still in this list, so the
            // starting type stays allowed. Dropping 0 from the list would mean changing the type
            // as well.
            Terrazzas[i].addOns.heating.allowedTypes = new[] {0,2}; // removing the Zirkon which doesn't exist on Fenvero webpage
        }

        // finally we create the actual appendable UI
        CreateTerrazzaUI(new[] {"Sempra", "Sempra_Plus"}, SempraGroupIcons, SempraIcons);
    }

    /// <summary>
    /// Unlike CreateSempras, this method does not call CreateTerrazzas. It builds its one variant
    /// from scratch and calls BuildUI directly instead of CreateTerrazzaUI.
    /// </summary>
    public void CreatePures()
    {
        // The field is replaced with a one-slot array, so the previous table and its selections
        // are gone. Any index past 0 now throws IndexOutOfRangeException.
        Terrazzas = new Terrazza[1];

        // Compared with the Originale single variant, depth y is 4000 instead of 6000 and
        // heightFront is 1900, 3000, 2405 instead of 1800, 2600, 2000. Pillars are square only,
        // and roofGirder index is -1 over an empty list. There are no LED systems, LED design or
        // vent rows. An LED stripe and decor are added instead, each starting at index 0, the
        // "None" entry, and all three specials are available rather than unavailable.
        Terrazzas[0] = new Terrazza
        {
            /* setting up common values */  
            cat = 2, // PURE, this parameter's for the database
            key = "TerrazzaPure", // and this one's for the UI
            index = 0, group = 0,
            color = defaultColor, // Pure has no choice in colos
            model = new ProductModel
            {index = 0, types = new[] {"Originale"}, roofOverhangs = null}, // yes, it has a model

            widths = new[] // sets of widths, all needed for the product
            {
                new ConditionsVector {key = "width", vector = new Vector3Int(minWidth, 7000, 4000)}
            },
            // pure at this point has only one width set 1 (for parsing mechanics, I use sets)
            bldgWalls = new[] {new ConditionsVector {key = "depthBackMid", vector = new Vector3Int(0, 0, 0)}},
            depths = new[] // sets of depths, again with just 1 item since we don't have extensions to Pure
                {new ConditionsVector {key = "depthP", vector = new Vector3Int(minWidth, 4000, 3000)}},
            height = new ConditionsVector // one vector for front height
                {key = "height", vector = new Vector3Int(2000, 3000, defaultHeight)},
            heightFront =
                new ConditionsVector
                    {key = "heightFront", vector = new Vector3Int(1900, 3000, 2405)}, // another for the back
            roofGirder =
                new RoofGirder
                {
                    index = -1, types = new string[] { } // doesn't exit for Pure
                },
            
            terrazzaPillars = new TerrazzaPillars
            {
                typeIndex = 0, types = new[] {"square"}, steelInGutter = new BoolValue {available = true, selected = false},
                pillarSets = new[] {defaultPillarSet} // just one pillarset again
            },
            roofFrames = new[] {new ConditionsVector {key = "nrOfRoofframes", vector = new Vector3Int(4, 8, 4)}},

            addOns = new AddOns // pure has just 4 addons
            {
                bearings = new Bearing
                    {available = true, selected = false
                        ,centers = new []{false}
                        , centerOffsets = new []{new ConditionsVector {key = "pillarOffset", vector = new Vector3Int(-2000, 2000, 0)}}},
                ledSystems = null,
                ledDesign = null,
                    
                heating = new Heating
                {
                    type = 0, allowedTypes = new[] {0,2} // removing the Zirkon which doesn't exist on Fenvero webpage
                    , backCounts = new [] {new ConditionsVector {key = "tempuraCountBack", vector = new Vector3Int(0, 5, 1)}}
                    , frontCounts = new [] {new ConditionsVector {key = "tempuraCountFront", vector = new Vector3Int(0, 5, 1)}}
                    , backHeight = new ConditionsVector {vector = new Vector3Int(1000, defaultHeight, 2100)}
                },
                roofVents = null,
                ledStripe = new LedStripe
                {
                    roofAvailable = true,
                    roofSelected = false,
                    type = 0,
                    possibleTypes = new[] {"None", "400", "1600"},
                    colorValue = 0f
                },
                volant = null,
                decor = new Decor
                {
                    mat = 0,
                    possibleDecors = new[] {"None", "Alu_silver", "Alu_copper", "Alu_brown", "Alu_brass", "Alu_anthracite"},
                    decorRoof = new BoolValue {available = true, selected = false},
                    decorSide = new BoolValue {available = true, selected = false},
                    decorPillar = new BoolValue {available = true, selected = false}
                }
            },

            walls = new[] // they're all arrays by design (sets), but there's just one set of values for Pure
            {
                new ConditionsVector
                    {key = "wallHeightLeft", vector = new Vector3Int(0, wallMaxHeightSide, 0)},
                new ConditionsVector
                    {key = "wallHeightFront", vector = new Vector3Int(0, wallMaxHeightFront, 0)},
                new ConditionsVector
                    {key = "wallHeightRight", vector = new Vector3Int(0, wallMaxHeightSide, 0)}
            },
            ube = singleFrontUBE,

            shadowing = new Shadowing
            {
                roof = noRoof, // Pure has no roof integration
                tops =
                    new[]
                    {
                        new TopSub
                        {
                            // The single top keeps the Originale key "shadowing-wgm" but has 0
                            // instead of 170 in the x of inOut.
                            key = "shadowing-wgm",
                            available = true, // || plus option, kind of a double skin effect
                            selected = false,
                            extend = new ConditionsVector {vector = new Vector3Int(0, 1000, 0)},
                            inOut = new ConditionsVector {vector = new Vector3Int(0, 2000, 2000)}
                        }
                    },
                topFabric = defaultTopFabric,
                subs = new[]
                {
                    new TopSub
                    {
                        // The key, the extend and the LED match the Originale single sub,
                        // including the LED key "useLEDBack" at distance 550.
                        key = "Sottezza II",
                        available = true, // almost always true for Pure, so adding this here (can't be false)
                        selected = false, // again, has to be always active for integration between sets of values
                        extend = new ConditionsVector {vector = new Vector3Int(0, 3000, 0)},
                        inOut = new ConditionsVector {vector = new Vector3Int(0, 2000, 2000)}
                        , led = new Led {key = "useLEDBack", available = true, selected = false, isOn = false, distance = 550, offset = 0}
                    }
                },
                subFabric = defaultSubFabric,
                verticals = new[]
                {
                    new Vertical
                    {
                        // All three verticals are available with three types and two forms. Plus
                        // is also available here, which neither the Sempra nor the Originale
                        // verticals offer.
                        key = "shadowing-vertitexSide",
                        available = true,
                        selected = false,
                        inOut = 1000
                        , type = 0, possibleTypes = new[] {"Zip", "rail", "rope"}
                        , form = 0, possibleForms = new[] {"square", "round"},
                        plus = new BoolValue {available = true, selected = false}
                    },
                    new Vertical
                    {
                        key = "shadowing-vertitexSide",
                        available = true,
                        selected = false,
                        inOut = 1000
                        , type = 0, possibleTypes = new[] {"Zip", "rail", "rope"}
                        , form = 0, possibleForms = new[] {"square", "round"},
                        plus = new BoolValue {available = true, selected = false}
                    },
                    new Vertical
                    {
                        key = "shadowing-vertitex",
                        available = true,
                        selected = false,
                        inOut = 1000
                        , type = 0, possibleTypes = new[] {"Zip", "rail", "rope"}
                        , form = 0, possibleForms = new[] {"square", "round"},
                        plus = new BoolValue {available = true, selected = false}
                    }
                },
                verticalFabric = defaultVerticalFabric
            },
            specials = new[]
            {
                new BoolValue {available = true, selected = false},
                new BoolValue {available = true, selected = false},
                new BoolValue {available = true, selected = false}
            }
        };

        // Only the one Pure slot is walked, and under-system entries 2 and 4 are skipped. For
        // example, with five under systems, entries 0, 1 and 3 get lowers 0, 1 and 2, and the
        // other two keep what they had.
        for (var i = 0; i < Terrazzas.Length; i++)
        for (var j = 0; j < Terrazzas[i].ube.underSystems.Length; j++)
            if (j != 2 && j != 4) // LightFlex and ~~Opus~~DataSky (which doesn't exist at Pures) is (0,0)
                Terrazzas[i].ube.underSystems[j].possibleLowers = new[] {0, 1, 2};

        // everything is in olace, let's build its UI (this method is the same one used in ParseFinishedValues calls)
        var groups = new Terrazza[1][];
        // groups holds one group, the whole Terrazzas array, so its position 0 lines up with the
        // single name passed next.
        groups[0] = Terrazzas;
        // The names array has one entry to match the one group. PureGroupIcons and PureIcons are
        // passed on unchanged.
        BuildUI(groups, new[] {"TerrazzaPure"}, PureGroupIcons, PureIcons);
    }
}
