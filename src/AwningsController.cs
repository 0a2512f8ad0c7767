/*
 * Builds a catalogue of awnings or pergolas, lays out the product selection list, and applies the
 * user's dimension and option edits to the awning held by ProjectController. AwningsStart first
 * creates the shared fallback values and loads fabric materials, then either CreateAwnings or
 * CreatePergolas fills the catalogue and calls BuildUI to size the list. SelectProduct and
 * LoadExiting instantiate the prefab that matches the awning's index and hand it to actualAwnings.
 * The text setters parse input, clamp it to the (minimum, maximum, current) triple kept in each
 * Vector3Int, record clamped fields in ProjectController lists and end with RefreshAwning. Each
 * setter except InOut adds an undo entry before changing anything.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Controller component whose own transform becomes the parent of the instantiated awning model;
/// InstantiatePrefab and ClearAwnings reset that transform to the origin with unit scale, so
/// anything placed on this object moves with those resets.
/// </summary>
public class AwningsController : MonoBehaviour
{
    /// <summary>
    /// Starting values written into the z (current value) slot of the catalogue vectors; SwitchIKN
    /// resets width and projection back to the first two.
    /// </summary>
    private readonly int defaultWidth = 5500;
    private readonly int defaultExt = 3000;
    /// <summary>
    /// Also used as the upper limit of the heater back height in most entries below.
    /// </summary>
    private readonly int defaultHeight = 2400;
    private readonly int defaultAngle = 7;
    /// <summary>
    /// Label keys handed to BuildUI: slot 0 for the awning group, slot 1 for the pergola group.
    /// </summary>
    private readonly string[] groupKeys = new string[] { "PatioAndBalconyAwnings", "PergolaAwnings" };
    /// <summary>
    /// One row per language, each with three labels, and the first label of every row is that
    /// language's word for none.
    /// </summary>
    public readonly string[][] tempuraTypes = new string[][] { new string[] { "None", "Tempura", "Tempura Quadra" }, new string[] { "Keine", "Tempura", "Tempura Quadra" }, new string[] { "Aucun", "Tempura", "Tempura Quadra" }, new string[] { "Geen", "Tempura", "Tempura Quadra" } };

    /// <summary>
    /// Catalogue built by CreateAwnings; SelectProduct reads it by the same index it uses for
    /// AwningPrefabs, so array position, Awning.index and prefab order must all agree.
    /// </summary>
    public Awning[] Awnings;
    public TerrazzaController TerrazzaControllerScript;

    /// <summary>
    /// Indexed by Awning.index in InstantiatePrefab, so the order has to follow the Awnings
    /// catalogue.
    /// </summary>
    public Transform[] AwningPrefabs;
    /// <summary>
    /// Switched on together by ActivateParts when an awning is selected or loaded.
    /// </summary>
    public GameObject[] AwningParts;
    public Awnings actualAwnings;
    /// <summary>
    /// The single model instance under this transform; ClearAwnings destroys it and
    /// InstantiatePrefab replaces the reference.
    /// </summary>
    [HideInInspector] public Transform awningsModel;

    [Space(20)] public Sprite AwningGroupIcon;
    public Sprite PergolaGroupIcon;
    /// <summary>
    /// Handed to the UI group as ProductSprites before the group is filled.
    /// </summary>
    public Sprite[] AwningIcons;
    public Sprite[] PergolaIcons;
    [Space(20)] public ScrollRect ProductScroller;
    /// <summary>
    /// Holds exactly one group after BuildUI, because BuildUI destroys every existing child before
    /// adding a new one.
    /// </summary>
    public RectTransform GroupParent;
    public RectTransform GroupPrefab;
    [Space(20)]
    public GameObject ProductsUI;

    [Space(20)]
    public Dimensioning[] AwningDimensions;

    /// <summary>
    /// Shared fallback values created in AwningsStart and assigned to several catalogue entries, so
    /// they must be built before CreateAwnings or CreatePergolas runs.
    /// </summary>
    BoolValue noBool;
    private FenveroColor defaultColor;
    private Led noLed;
    private AwningVolant noVolant;

    public void AwningsStart(int category)
    {
        // Built first because both catalogue methods below use these fallbacks; calling
        // CreateAwnings directly without AwningsStart leaves them unassigned.
        noBool = new BoolValue
        {
            available = false,
            selected = false
        };
        // Default frame colour given to all seven awnings and to the pergola entry.
        defaultColor = new FenveroColor{
            name = "RAL 7319",
            r = 143,
            g = 150,
            b = 153
        };
        noLed = new Led
        {
            available = false
        };
        // With plus false this fallback is never changed by the width check in Width, which only
        // touches volants whose plus flag is set.
        noVolant = new AwningVolant
        {
            available = false,
            plus = false
        };

        // Runs for either category, before any catalogue entry exists.
        ColorFabricController.Instance.LoadOnProjectStart("my_collections", "3-831_4", ProjectController.Instance.FabricMaterials, "soltis", "86-2044_4", ProjectController.Instance.PlusFrontMaterials, "86-2044_4", ProjectController.Instance.PlusBackMaterials);

        // Any category other than 0 or 1 builds nothing, so the product list stays as it was.
        switch (category)
        {
            case 0:
                CreateAwnings();
                break;
            case 1:
                CreatePergolas();
                break;
        }
    }

    public void CreateAwnings()
    {
        // Every Vector3Int in these entries is (minimum, maximum, current value): CheckConditions
        // clamps input to x..y and the setters rewrite only z. The array holds seven slots and
        // each slot position equals the entry's index field.
        Awnings = new Awning[7];
        // Opal is the only entry whose width and projection depend on each other through the
        // tables in Width and Extend; its plus volant offers extensions 1000, 1500 or 2100 and
        // allowed types 0 or 5. The heater count runs 0 to 5 starting at 1, with back height 1000
        // to 2400 starting at 2100.
        Awnings[0] = new Awning
        {
            name = "Opal Design II / LED",
            index = 0,
            group = 0,
            width = new Vector3Int(2000, 12000, defaultWidth),
            twoArms = 6500,
            ext = new Vector3Int(1500, 4000, defaultExt),
            inOut = defaultExt,
            height = new Vector3Int(2000, 3000, defaultHeight),
            angle = new Vector3Int(5, 40, defaultAngle),
            color = defaultColor,
            arms = new Vector3Int(2, 4, 2), //Opal only in (2x4 Arms)
            consoleMinDist = 5001,
            fabric = "3-831",
            tiling = 4,
            fabricGroupKeys = new string[] { "modern_basics_blue", "my_collections" },
            roof = noBool,
            led = new Led
            {
                available = true,
                offset = 500,
                distance = 600
            },
            volant = new AwningVolant
            {
                available = true,
                plus = true,
                type = 0,
                allowedTypes = new int[] { 0, 5 },
                ext = 0,
                possibleExt = new int[] { 1000, 1500, 2100 },
                inOut = 1000,
                fabric = "86-2044",
                tiling = 4,
                fabricGroupKeys = new string[] { "glasfaserscreen", "my_collections", "perluca", "starscreen", "soltis" }
            },
            heating = new Heating
            {
                type = 0,
                allowedTypes = new int[] { 0, 1, 2 },
                backCounts = new ConditionsVector[] { new ConditionsVector { key = "tempuraCountBack", vector = new Vector3Int(0, 5, 1) } },
                backHeight = new ConditionsVector { vector = new Vector3Int(1000, 2400, 2100) }
            }
        };

        //-----------

        Awnings[1] = new Awning
        {
            name = "Kubata / LED",
            index = 1,
            group = 0,
            width = new Vector3Int(2500, 7000, defaultWidth),
            twoArms = 99999,
            ext = new Vector3Int(2000, 4000, defaultExt),
            inOut = defaultExt,
            height = new Vector3Int(2000, 3000, defaultHeight),
            angle = new Vector3Int(5, 40, defaultAngle),
            color = defaultColor,
            arms = new Vector3Int(2, 2, 2), //Kubata only in (2x2 Arms)
            fabric = "3-831",
            tiling = 4,
            fabricGroupKeys = new string[] { "modern_basics_blue", "my_collections" },
            led = new Led
            {
                available = true,
                distance = 600,
                offset = 200
            },
            volant = noVolant,
            roof = noBool,
            heating = new Heating
            {
                type = 0,
                allowedTypes = new int[] { 0, 1, 2 },
                backCounts = new ConditionsVector[] { new ConditionsVector { key = "tempuraCountBack", vector = new Vector3Int(0, 5, 1) } },
                backHeight = new ConditionsVector { vector = new Vector3Int(1000, defaultHeight, 2100) }
            }
        };

        //-----------

        Awnings[2] = new Awning
        {
            name = "Cassita II / LED",
            index = 2,
            group = 0,
            width = new Vector3Int(2500, 5500, defaultWidth),
            twoArms = 99999,
            ext = new Vector3Int(2000, 3000, defaultExt),
            inOut = defaultExt,
            height = new Vector3Int(2000, 3000, defaultHeight),
            angle = new Vector3Int(5, 45, defaultAngle),
            color = defaultColor,
            arms = new Vector3Int(2, 2, 4), //Cassita only in (2x2 Arms)
            fabric = "3-831",
            tiling = 4,
            fabricGroupKeys = new string[] { "modern_basics_blue", "my_collections" },
            led = new Led
            {
                available = true,
                distance = 600,
                offset = 250
            },
            volant = noVolant,
            roof = noBool,
            heating = new Heating
            {
                type = 0,
                allowedTypes = new int[] { 0, 1, 2 },
                backCounts = new ConditionsVector[] { new ConditionsVector { key = "tempuraCountBack", vector = new Vector3Int(0, 5, 1) } },
                backHeight = new ConditionsVector { vector = new Vector3Int(1000, defaultHeight, 2100) }
            }
        };

        //-----------

        Awnings[3] = new Awning
        {
            name = "I 2000 / K 2000",
            index = 3,
            group = 0,
            type = 0,
            width = new Vector3Int(2500, 12000, defaultWidth),
            twoArms = 7000,
            ext = new Vector3Int(2000, 4000, defaultExt),
            inOut = defaultExt,
            height = new Vector3Int(2000, 3000, defaultHeight),
            angle = new Vector3Int(5, 45, defaultAngle),
            color = defaultColor,
            arms = new Vector3Int(2, 2, 4),
            fabric = "3-831",
            tiling = 4,
            fabricGroupKeys = new string[] { "modern_basics_blue", "my_collections" },
            led = noLed,
            roof = noBool,
            volant = new AwningVolant
            {
                available = true,
                plus = false,
                type = 0,
                allowedTypes = new int[] { 0, 1, 2, 3 }
            },
            heating = new Heating
            {
                type = 0,
                allowedTypes = new int[] { 0, 1, 2 },
                backCounts = new ConditionsVector[] { new ConditionsVector { key = "tempuraCountBack", vector = new Vector3Int(0, 5, 1) } },
                backHeight = new ConditionsVector { vector = new Vector3Int(1000, defaultHeight, 2100) }
            }
        };

        //-----------

        Awnings[4] = new Awning
        {
            name = "Semina Life / LED",
            index = 4,
            group = 0,
            width = new Vector3Int(2500, 6500, defaultWidth),
            twoArms = 99999,
            ext = new Vector3Int(2000, 4000, defaultExt),
            inOut = defaultExt,
            height = new Vector3Int(2000, 3000, defaultHeight),
            angle = new Vector3Int(5, 25, defaultAngle),
            color = defaultColor,
            arms = new Vector3Int(2, 2, 4),
            consoleMinDist = 5001,
            fabric = "3-831",
            tiling = 4,
            fabricGroupKeys = new string[] { "modern_basics_blue", "my_collections" },
            roof = noBool,
            led = new Led
            {
                available = true,
                distance = 600,
                offset = 500
            },
            volant = new AwningVolant
            {
                available = true,
                plus = true,
                type = 0,
                allowedTypes = new int[] { 0, 5 },
                ext = 0,
                possibleExt = new int[] { 1000, 1500, 2100 },
                inOut = 1000,
                fabric = "86-2044",
                tiling = 4,
                fabricGroupKeys = new string[] { "glasfaserscreen", "my_collections", "perluca", "starscreen", "soltis" }
            },
            heating = new Heating
            {
                type = 0,
                allowedTypes = new int[] { 0, 1 },
                backCounts = new ConditionsVector[] { new ConditionsVector { key = "tempuraCountBack", vector = new Vector3Int(0, 5, 1) } },
                backHeight = new ConditionsVector { vector = new Vector3Int(1000, defaultHeight, 2100) }
            }
        };
        // Semina differs from Semina Life by a 3500 projection maximum, a console distance of
        // 4001, no LED, and a plain volant with types 0 to 3.
        Awnings[5] = new Awning
        {
            name = "Semina",
            index = 5,
            group = 0,
            width = new Vector3Int(2500, 7000, defaultWidth),
            twoArms = 99999,
            ext = new Vector3Int(2000, 3500, defaultExt),
            inOut = defaultExt,
            height = new Vector3Int(2000, 3000, defaultHeight),
            angle = new Vector3Int(5, 40, defaultAngle),
            color = defaultColor,
            arms = new Vector3Int(2, 2, 4),
            consoleMinDist = 4001,
            fabric = "3-831",
            tiling = 4,
            fabricGroupKeys = new string[] { "modern_basics_blue", "my_collections" },
            led = noLed,
            roof = noBool,
            volant = new AwningVolant
            {
                available = true,
                plus = false,
                type = 0,
                allowedTypes = new int[] { 0, 1, 2, 3 }
            },
            heating = new Heating
            {
                type = 0,
                allowedTypes = new int[] { 0, 1, 2 },
                backCounts = new ConditionsVector[] { new ConditionsVector { key = "tempuraCountBack", vector = new Vector3Int(0, 5, 1) } },
                backHeight = new ConditionsVector { vector = new Vector3Int(1000, defaultHeight, 2100) }
            }
        };
        // Topas is the only entry whose roof option is available, starting unselected, and its
        // volant starts at type 3 rather than 0.
        Awnings[6] = new Awning
        {
            name = "Topas",
            index = 6,
            group = 0,
            width = new Vector3Int(2500, 12000, defaultWidth),
            twoArms = 7000,
            ext = new Vector3Int(2000, 4000, defaultExt),
            inOut = defaultExt,
            height = new Vector3Int(2000, 3000, defaultHeight),
            angle = new Vector3Int(5, 40, defaultAngle),
            color = defaultColor,
            arms = new Vector3Int(2, 2, 4),
            consoleMinDist = 4001,
            fabric = "3-831",
            tiling = 4,
            fabricGroupKeys = new string[] { "modern_basics_blue", "my_collections" },
            led = noLed,
            volant = new AwningVolant
            {
                available = true,
                plus = false,
                type = 3,
                allowedTypes = new int[] { 0, 1, 2, 3 }
            },
            roof = new BoolValue
            {
                available = true,
                selected = false
            },
            heating = new Heating
            {
                type = 0,
                allowedTypes = new int[] { 0, 1, 2 },
                backCounts = new ConditionsVector[] { new ConditionsVector { key = "tempuraCountBack", vector = new Vector3Int(0, 5, 1) } },
                backHeight = new ConditionsVector { vector = new Vector3Int(1000, defaultHeight, 2100) }
            }
        };

        // Copies the array into a new array for BuildUI; the catalogue entries themselves are the
        // same objects.
        List<Awning> awningList = new List<Awning>();
        for (int i = 0; i < Awnings.Length; i++)
        {
            awningList.Add(Awnings[i]);
        }

        // Total list height is twice the layout spacing plus the group height; with seven awnings
        // BuildUI returns 4 rows × 180 + 200 = 920, so the parent becomes 920 + 2 × spacing tall.
        float newHeight = GroupParent.GetComponent<VerticalLayoutGroup>().spacing * 2;
        newHeight += BuildUI(0, groupKeys[0], AwningGroupIcon, AwningIcons, awningList.ToArray());
        GroupParent.sizeDelta = new Vector2(GroupParent.sizeDelta.x, newHeight);

        // A vertical normalized position of 1 scrolls the list back to its top after rebuilding.
        ProductScroller.normalizedPosition = new Vector2(ProductScroller.normalizedPosition.x, 1);
    }

    public void CreatePergolas()
    {
        TerrazzaControllerScript.Terrazzas = new Terrazza[1];
        #region pergolas
        #region roofGirder types
        // Roof with a single fixed segment, a fixed in/out value and a rails overhang adjustable
        // from 150 to 1000, starting at 500.
        TerrazzaRoof Plaza = new TerrazzaRoof
        {
            available = true,
            fabric = "3-831",
            fabricGroupKeys = new string[] { "modern_basics_blue", "my_collections" },
            tiling = 4,
            extraColor = noBool,
            segments = new ConditionsVector
            {
                key = "",
                vector = new Vector3Int(1, 1, 1)
            },
            inOuts = new ConditionsVector[]
            {
                //key has to be "", inOut cannot be changed
                new ConditionsVector
                {
                    key = "",
                    vector = new Vector3Int(0, 1000, 1000)
                }
            },
            extend = new ConditionsVector
            {
                key = "railsOverhang",
                vector = new Vector3Int(150, 1000, 500)
            }
        };
        #endregion
        #region pillars
        // Pillar with every option unavailable; the pillar set below lists this same object twice.
        Pillar Pillar = new Pillar
        {
            alignPillar = new BoolValue
            {
                available = false,
                selected = false
            },
            useOffset = new BoolValue
            {
                available = false,
                selected = false
            },
            sideOffset = new ConditionsVector
            {
                vector = new Vector3Int(0, 0, 0)
            },
            useDischarge = new BoolValue
            {
                available = false,
                selected = false
            }
        };
        // Wall pillar variant where the side offset (0 to 1000, starting at 0) and the discharge
        // option are available but unselected.
        Pillar Wall = new Pillar
        {
            alignPillar = new BoolValue
            {
                available = false,
                selected = false
            },
            useOffset = new BoolValue
            {
                available = true,
                selected = false
            },
            sideOffset = new ConditionsVector
            {
                vector = new Vector3Int(0, 1000, 0)
            },
            useDischarge = new BoolValue
            {
                available = true,
                selected = false
            }
        };
        #endregion
        // A single pergola entry; index 0 is both its array slot and the position of its icon in
        // PergolaIcons.
        TerrazzaControllerScript.Terrazzas = new Terrazza[1]
        {
            //(UI) cat = 0 > Patios & Balcon / 1 > Vertrieca / 3 > Plaza
            new Terrazza //Index 0, fully modularized Pergola
            {
                cat = 3,
                key = "Plaza Viva / VertiTex II",
                index = 0,
                group = 0,
                widths = new ConditionsVector[]
                {
                    new ConditionsVector //index 0
                    {
                        // Pergola width runs from 2000 to 6000, starting at 4000.
                        key = "width",
                        vector = new Vector3Int(2000, 6000, 4000)
                    }
                },
                bldgWalls = new ConditionsVector[]
                {
                    new ConditionsVector //index 0, even tho this isn't used for Pergola, it still needs to be here to block Awning UI
                    {
                        key = "",
                        vector = new Vector3Int(0, 0, 0)
                    }
                },
                depths = new ConditionsVector[]
                {
                    new ConditionsVector //index 0
                    {
                        // Depth runs from 2000 to 5000 starting at 3000; total height starts at
                        // 2800 and clearance height at 2400, both within 2000 to 3000.
                        key = "depthP",
                        vector = new Vector3Int(2000, 5000, 3000)
                    }
               },
                height = new ConditionsVector //index 0
                {
                    key = "height",
                    vector = new Vector3Int(2000, 3000, 2800)
                },
                heightFront = new ConditionsVector //index 0
                {
                    key = "clearanceHeight",
                    vector = new Vector3Int(2000, 3000, 2400)
                },
                terrazzaPillars = new TerrazzaPillars
                {
                    steelInGutter = new BoolValue { available = false, selected = false },
                    types = new string[0],
                    pillarSets = new PillarSet[]
                    {
                        new PillarSet
                        {
                            // Minimum, maximum and current are all 2, so the pillar count cannot
                            // be changed.
                            count = new ConditionsVector
                            {
                                vector = new Vector3Int(2, 2, 2)
                            },
                            useLeftRight = new BoolValue {available = false},
                            pillars = new Pillar[]
                            {
                                Pillar,
                                Pillar
                            }
                        }
                    }
                },
                color = defaultColor, //index 0
                pitch = 0,
                roofGirder = new RoofGirder
                {
                    index = 0,
                    types = new string[] { "Type S" }
                },
                roofFrames = null,
                addOns = new AddOns() //index 0
                {
                    bearings = new Bearing
                    {
                        available = false,
                        selected = false,
                        centers = new bool[]
                        {
                            false
                        },
                        centerOffsets = new ConditionsVector[]
                        {
                            new ConditionsVector
                            {
                                // One center offset, from -2000 to 2000 and starting at 0, paired
                                // with the single centers flag above.
                                key = "pillarOffset",
                                vector = new Vector3Int(-2000, 2000, 0)
                            }
                        }
                    },
                    ledSystems = new Led[]
                    {
                        new Led
                        {
                            // The back LED can be chosen but starts unselected and off, while the
                            // top LED design is unavailable.
                            key ="useLEDBack",
                            available = true,
                            selected = false,
                            distance = 500,
                            isOn = false
                        }
                    },
                    ledDesign = new Led
                    {
                        key = "useLEDTop",
                        available = false
                    },
                    volant = new AwningVolant
                    {
                        available = true,
                        plus = true,
                        type = 0,
                        allowedTypes = new int[] { 0, 5 },
                        ext = 0,
                        possibleExt = new int[] { 1000, 1500, 2100 },
                        inOut = 1000,
                        fabric = "86-2044",
                        tiling = 4,
                        fabricGroupKeys = new string[] { "glasfaserscreen", "my_collections", "perluca", "starscreen", "soltis" }
                    },
                    fabricBars = new BoolValue[]
                    {
                        new BoolValue
                        {
                            // Two fabric bar options, both available and unselected.
                            available = true,
                            selected = false
                        },
                        new BoolValue
                        {
                            available = true,
                            selected = false
                        }
                    },
                    roofVents = null,
                    decor = null,
                    ledStripe = null,
                    heating = new Heating
                    {
                        type = 0,
                        allowedTypes = new int[] { 0, 1, 2 },
                        backCounts = new ConditionsVector[]
                        {
                            new ConditionsVector { key = "tempuraCountBack", vector = new Vector3Int(0, 5, 1) }
                        },
                        frontCounts = new ConditionsVector[0],
                        backHeight = new ConditionsVector { vector = new Vector3Int(1000, defaultHeight, 2100) }
                    },
                    housing = new BoolValue
                    {
                        available = true,
                        selected = false
                    }
                },
                walls = null,
                model = new ProductModel //index 0
                {
                    index = 0,
                    types = new string[] { "Originale" }
                },
                ube = null,
                shadowing = new Shadowing
                {
                    roof = Plaza,
                    verticals = null,
                    pvCombi = new PVCombi
                    {
                        combi = 0,
                        form = 1,
                        possibleForms = new string[] { "Quad", "Round" }
                    },
                    verticalFabric = new FabricModel
                    {
                        fabric = "86-2044",
                        fabricGroupKeys = new string[] {
                            "glasfaserscreen",
                            "my_collections",
                            "perluca",
                            "starscreen"
                        },
                        tiling = 4
                    },
                    subs = null,
                    subFabric = null,
                    tops = null,
                    topFabric = null
                },
                specials = new BoolValue[]
                {
                    new BoolValue
                    {
                        // One special option, available and unselected.
                        available = true,
                        selected = false
                    }
                }
            }
        };
        #endregion

        List<Terrazza> terrazzaList = new List<Terrazza>();
        for (int i = 0; i < TerrazzaControllerScript.Terrazzas.Length; i++)
        {
            terrazzaList.Add(TerrazzaControllerScript.Terrazzas[i]);
        }

        float newHeight = GroupParent.GetComponent<VerticalLayoutGroup>().spacing * 2;
        // Passing null for awnings sends BuildUI into its pergola branch, which binds the group to
        // TerrazzaControllerScript; one entry gives 1 row × 180 + 200 = 380.
        newHeight += BuildUI(0, groupKeys[1], PergolaGroupIcon, PergolaIcons, null, terrazzaList.ToArray());
        GroupParent.sizeDelta = new Vector2(GroupParent.sizeDelta.x, newHeight);

        ProductScroller.normalizedPosition = new Vector2(ProductScroller.normalizedPosition.x, 1);
    }

    //returns height
    private float BuildUI(int startIndex, string groupKey, Sprite GroupIcon, Sprite[] ProductIcons, Awning[] awningsGroup = null, Terrazza[] terrazzasGroup = null)
    {
        // Walks the children from last to first and destroys each one, so the new group created
        // next is the only one meant to remain; Unity's Destroy takes effect at the end of the
        // frame, not immediately.
        for (int i = GroupParent.childCount - 1; i >= 0; i--)
        {
            Destroy(GroupParent.GetChild(i).gameObject);
        }

        // Position and scale are reset so the group sits at the parent's origin regardless of the
        // prefab's stored transform.
        RectTransform groupParentRect = Instantiate(GroupPrefab, GroupParent);
        groupParentRect.localPosition = Vector3.zero;
        groupParentRect.localScale = Vector3.one;

        UIGroup uiGroup = groupParentRect.GetComponent<UIGroup>();
        // Sprites are assigned before Set so the group has them when it fills its product entries.
        uiGroup.ProductSprites = ProductIcons;

        float height = 0;
        // If both arrays are given, awnings win. Products are laid out two per row at 180 each, so
        // 7 entries give ceil(3.5) = 4 rows = 720 and 1 entry gives 180.
        if (awningsGroup != null)
        {
            height = Mathf.Ceil(awningsGroup.Length * .5f) * 180;
            uiGroup.Set(awningsGroup, groupKey, GroupIcon, height, this, startIndex);
        }
        else if (terrazzasGroup != null)
        {
            height = Mathf.Ceil(terrazzasGroup.Length * .5f) * 180;
            uiGroup.Set(terrazzasGroup, groupKey, GroupIcon, height, TerrazzaControllerScript, startIndex);
        }
        // Adds 200 to every group, so with both arrays null the group is 200 tall and empty.
        height += 200;
        groupParentRect.sizeDelta = new Vector2(groupParentRect.sizeDelta.x, height);
        return height;
    }

    public void SelectProduct(int index)
    {
        // Parts are switched on and the model is created before the project's awning changes, so
        // StartConfiguration runs with the new model already in place.
        ActivateParts(true);
        InstantiatePrefab(index);

        ProductsUI.SetActive(false);
        // Marks the project as an awning project and drops any pergola so only one product type is
        // active.
        ProjectController.Instance.isTerrazza = false;

        ProjectController.Instance.actualProject.terrazza = null;
        // Stores the catalogue entry itself, taken from Awnings by the same index used for the
        // prefab.
        ProjectController.Instance.actualProject.awning = Awnings[index];

        ProjectController.Instance.StartConfiguration();

        // Entry 3 is I 2000 / K 2000; SwitchIKN(0) runs after the awning is stored because it
        // reads and rewrites ProjectController's current awning, and it adds a second undo entry.
        if (index == 3)
        {
            SwitchIKN(0);
        }
    }

    /// <summary>
    /// Restores a saved awning: the prefab comes from the saved index and actualAwnings.Setup
    /// receives initialSetup true.
    /// </summary>
    public void LoadExiting(Awning awning)
    {
        ActivateParts(true);

        InstantiatePrefab(awning.index);

        AwningSetup(awning, true);

        // For entry 3 only the saved variant is shown again; SwitchIKN is not used, so no undo
        // entry is added and the saved width and projection are kept.
        if(awning.index == 3)
        {
            actualAwnings.SwitchVariants(awning.type);
        }
    }

    private void ActivateParts(bool isActive)
    {
        // Sets every object in AwningParts to the same active state.
        for (int i = 0; i < AwningParts.Length; i++)
        {
            AwningParts[i].SetActive(isActive);
        }
    }

    public void InstantiatePrefab(int index)
    {
        // This transform is reset first so the model, created as its child, ends up at the world
        // origin with unit scale.
        transform.position = Vector3.zero;
        transform.localScale = Vector3.one;

        // Any earlier model is not destroyed here; ClearAwnings does that.
        awningsModel = Instantiate(AwningPrefabs[index], transform);
        awningsModel.transform.localScale = Vector3.one;
        awningsModel.transform.position = Vector3.zero;

        // Links the new model's AwningVariables to actualAwnings, which later calls such as
        // SwitchVariants and Setup go through.
        actualAwnings.AwningVariablesScript = awningsModel.GetComponent<AwningVariables>();
    }

    public void ClearAwnings()
    {
        // The model is destroyed only if one exists; the variables link and this transform are
        // reset either way.
        if (awningsModel != null)
        {
            Destroy(awningsModel.gameObject);
        }
        actualAwnings.AwningVariablesScript = null;
        transform.position = Vector3.zero;
        transform.localScale = Vector3.one;
    }

    public void AwningSetup(Awning awning, bool initialSetup)
    {
        // Passes straight through to actualAwnings; LoadExiting calls it with initialSetup true.
        actualAwnings.Setup(awning, initialSetup);
    }

    private Vector3Int SetDefaultInVector(Vector3Int vector, string stringValue, int index, bool tensOnly, List<int> clampList)
    {
        // Parses the text, clamps it to vector.x..vector.y (recording index in clampList when out
        // of range) and keeps the range while replacing only z.
        int checkedValue = CheckConditions(StringToInt(stringValue, tensOnly), vector, index, clampList);
        return new Vector3Int(vector.x, vector.y, checkedValue);
    }

    private Vector3Int SetDefaultInVector(Vector3Int vector, int value)
    {
        // Replaces z with no range check or clamp record, so callers must keep the value sensible
        // themselves.
        return new Vector3Int(vector.x, vector.y, value);
    }

    private int StringToInt(string stringValue, bool tensOnly = false)
    {
        // Parses with the app's current culture and NumberStyles.Float, so signs, surrounding
        // spaces, a decimal separator and an exponent are accepted; for an int the result must
        // still be whole, so a value with nonzero fractional digits fails.
        if (int.TryParse(stringValue, NumberStyles.Float, LanguageController.Instance.culture, out int value))
        {
            if (tensOnly)
            {
                // Rounds up to the next multiple of 100: 2345 × 0.01 = 23.45, rounded up to 24,
                // gives 2400.
                value = Mathf.CeilToInt(value * 0.01f) * 100;
            }
            return value;
        }
        // Unparsable text becomes 0, which CheckConditions then lifts to the range minimum and
        // records as clamped whenever that minimum is above 0.
        return 0;
    }

    private int CheckConditions(int value, Vector3Int vector, int index, List<int> clampList)
    {
        // Records the field index once per out-of-range value; the list is not cleared here, so
        // repeated edits can add the same index again.
        if (value < vector.x || value > vector.y)
        {
            clampList.Add(index);
        }
        return Mathf.Clamp(value, vector.x, vector.y);
    }

    public void Width(string value)
    {
        // Empty input is ignored completely, with no undo entry and no refresh.
        if (!string.IsNullOrEmpty(value))
        {
            ProjectController.Instance.AddUndo();

            // Width is not rounded (tensOnly false); "2345" stays 2345 and is only clamped to the
            // entry's width range.
            ProjectController.Instance.actualProject.awning.width = SetDefaultInVector(ProjectController.Instance.actualProject.awning.width, value, (int) AwningBasics.Types.Width, false, ProjectController.Instance.basicsClamped);

            // Opal: the projection maximum depends on the width band, for example width 3200 falls
            // in the 3500 band and allows a projection of 3000. Projection is only lowered, never
            // raised.
            if (ProjectController.Instance.actualProject.awning.index == 0) //Opal
            {
                int widthValue = ProjectController.Instance.actualProject.awning.width.z;
                int maxExt = 0;
                if (widthValue <= 2000)
                {
                    maxExt = 1500;
                }
                else if (widthValue <= 2500)
                {
                    maxExt = 2000;
                }
                else if (widthValue <= 3000)
                {
                    maxExt = 2500;
                }
                else if (widthValue <= 3500)
                {
                    maxExt = 3000;
                }
                else if (widthValue <= 4000)
                {
                    maxExt = 3500;
                }
                else if (widthValue <= 6500)
                {
                    // The maximum drops back to 2500 above 6500, which matches the wide bands that
                    // Extend uses for widths above 6500.
                    maxExt = 4000;
                }
                else if (widthValue <= 7000)
                {
                    maxExt = 2500;
                }
                else if (widthValue <= 8000)
                {
                    maxExt = 3000;
                }
                else if (widthValue <= 9000)
                {
                    maxExt = 3500;
                }
                else
                {
                    maxExt = 4000;
                }
                // Writes z directly and marks projection as clamped, so the UI can report that the
                // other field changed too.
                if (ProjectController.Instance.actualProject.awning.ext.z > maxExt)
                {
                    ProjectController.Instance.basicsClamped.Add((int) AwningBasics.Types.Projection);
                    ProjectController.Instance.actualProject.awning.ext.z = maxExt;
                }
            }
            else
            {
                // For other models projection is capped at width − 500: width 3000 gives a cap of
                // 2500, so a projection of 3000 becomes 2500 and is marked clamped. The cap skips
                // the projection range check, and every catalogue entry here besides Opal pairs a
                // width minimum of 2500 with a projection minimum of 2000.
                int minExt = ProjectController.Instance.actualProject.awning.width.z - 500;
                if (minExt < ProjectController.Instance.actualProject.awning.ext.z)
                {
                    ProjectController.Instance.actualProject.awning.ext = SetDefaultInVector(ProjectController.Instance.actualProject.awning.ext, minExt);
                    ProjectController.Instance.basicsClamped.Add((int) AwningBasics.Types.Projection);
                }

                // Kubata: widths up to 6500 allow a projection of 4000, wider ones only 3000; 6800
                // would cut a 3500 projection to 3000.
                if (ProjectController.Instance.actualProject.awning.index == 1) //Kubata
                {
                    int widthValue = ProjectController.Instance.actualProject.awning.width.z;
                    int maxExt = 0;
                    if (widthValue <= 6500)
                    {
                        maxExt = 4000;
                    }
                    else
                    {
                        maxExt = 3000;
                    }

                    if (ProjectController.Instance.actualProject.awning.ext.z > maxExt)
                    {
                        ProjectController.Instance.basicsClamped.Add((int) AwningBasics.Types.Projection);
                        ProjectController.Instance.actualProject.awning.ext.z = maxExt;
                    }
                }
            }

            // Only volants with plus set are affected: widths above 6000 make the volant
            // unavailable and reset its type to 0, and narrower widths make it available again.
            if (ProjectController.Instance.actualProject.awning.volant.plus)
            {
                if (ProjectController.Instance.actualProject.awning.width.z > 6000)
                {
                    ProjectController.Instance.actualProject.awning.volant.available = false;
                    ProjectController.Instance.actualProject.awning.volant.type = 0;
                }
                else
                {
                    ProjectController.Instance.actualProject.awning.volant.available = true;
                }
            }
            // Runs once, after width and any dependent projection change are both applied.
            ProjectController.Instance.RefreshAwning(true);
        }
    }

    /// <summary>
    /// Mirrors Width: projection is set first and width is then adjusted to fit; empty input is
    /// ignored.
    /// </summary>
    public void Extend(string value)
    {
        if (!string.IsNullOrEmpty(value))
        {
            ProjectController.Instance.AddUndo();

            // Projection is rounded up to a multiple of 100 before clamping, so "2950" becomes
            // 3000.
            ProjectController.Instance.actualProject.awning.ext = SetDefaultInVector(ProjectController.Instance.actualProject.awning.ext, value, (int) AwningBasics.Types.Projection, true, ProjectController.Instance.basicsClamped);

            // Opal: the projection band and whether width is at most 6500 choose an allowed width
            // window, and width is pushed into it. For example projection 3000 with width 5000
            // allows 3010 to 3500, so width drops to 3500.
            if (ProjectController.Instance.actualProject.awning.index == 0) //Opal
            {
                int extValue = ProjectController.Instance.actualProject.awning.ext.z;
                int widthValue = ProjectController.Instance.actualProject.awning.width.z;

                int minValue = 0;
                int maxValue = 0;
                // A projection of 1500 or less fixes width at exactly 2000.
                if (extValue <= 1500)
                {
                    minValue = 2000;
                    maxValue = 2000;
                }
                else if (extValue <= 2000)
                {
                    minValue = 2010;
                    maxValue = 2500;
                }
                else if (extValue <= 2500)
                {
                    // Widths above 6500 use the upper window, so projection 2500 with width 8000
                    // allows 6510 to 7000 and width becomes 7000.
                    if (widthValue <= 6500)
                    {
                        minValue = 2510;
                        maxValue = 3000;
                    }
                    else
                    {
                        minValue = 6510;
                        maxValue = 7000;
                    }
                }
                else if (extValue <= 3000)
                {
                    if (widthValue <= 6500)
                    {
                        minValue = 3010;
                        maxValue = 3500;
                    }
                    else
                    {
                        minValue = 7010;
                        maxValue = 8000;
                    }
                }
                else if (extValue <= 3500)
                {
                    if (widthValue <= 6500)
                    {
                        minValue = 3510;
                        maxValue = 4000;
                    }
                    else
                    {
                        minValue = 8010;
                        maxValue = 9000;
                    }
                }
                else
                {
                    if (widthValue <= 6500)
                    {
                        minValue = 4010;
                        maxValue = 6500;
                    }
                    else
                    {
                        minValue = 9010;
                        maxValue = 12000;
                    }
                }

                // Width is raised or lowered to the nearest window edge and marked clamped; a
                // width already inside the window is kept.
                if (ProjectController.Instance.actualProject.awning.width.z < minValue)
                {
                    ProjectController.Instance.basicsClamped.Add((int) AwningBasics.Types.Width);
                    ProjectController.Instance.actualProject.awning.width.z = minValue;
                }
                else if (ProjectController.Instance.actualProject.awning.width.z > maxValue)
                {
                    ProjectController.Instance.basicsClamped.Add((int) AwningBasics.Types.Width);
                    ProjectController.Instance.actualProject.awning.width.z = maxValue;
                }
            }
            else
            {
                // Other models need width of at least projection + 500: projection 3500 with width
                // 3800 raises width to 4000, bypassing the width range check.
                int minWidth = ProjectController.Instance.actualProject.awning.ext.z + 500;
                if (minWidth > ProjectController.Instance.actualProject.awning.width.z)
                {
                    ProjectController.Instance.actualProject.awning.width = SetDefaultInVector(ProjectController.Instance.actualProject.awning.width, minWidth);
                    ProjectController.Instance.basicsClamped.Add((int) AwningBasics.Types.Width);
                }
                // Kubata: projections up to 3000 allow widths up to 7000, larger projections only
                // 6500.
                if (ProjectController.Instance.actualProject.awning.index == 1) //Kubata
                {
                    int extValue = ProjectController.Instance.actualProject.awning.ext.z;
                    int maxWidth = 0;
                    if (extValue <= 3000)
                    {
                        maxWidth = 7000;
                    }
                    else
                    {
                        maxWidth = 6500;
                    }

                    if (ProjectController.Instance.actualProject.awning.width.z > maxWidth)
                    {
                        ProjectController.Instance.basicsClamped.Add((int) AwningBasics.Types.Width);
                        ProjectController.Instance.actualProject.awning.width.z = maxWidth;
                    }
                }
            }

            // The in/out value is reset to full projection on every projection edit, replacing
            // whatever InOut last set.
            ProjectController.Instance.actualProject.awning.inOut = ProjectController.Instance.actualProject.awning.ext.z;
            ProjectController.Instance.RefreshAwning(true);
        }
    }

    public void Height(string value)
    {
        if (!string.IsNullOrEmpty(value))
        {
            ProjectController.Instance.AddUndo();

            // Mounting height is clamped to the entry's range without rounding and recorded under
            // the HeightUKW field.
            ProjectController.Instance.actualProject.awning.height = SetDefaultInVector(ProjectController.Instance.actualProject.awning.height, value, (int) AwningBasics.Types.HeightUKW, false, ProjectController.Instance.basicsClamped);
            ProjectController.Instance.RefreshAwning(true);
        }
    }

    public void Angle(string value)
    {
        if (!string.IsNullOrEmpty(value))
        {
            ProjectController.Instance.AddUndo();

            // Pitch is clamped to the entry's range, for example 5 to 40 for Opal, and recorded
            // under the RoofPitch field.
            ProjectController.Instance.actualProject.awning.angle = SetDefaultInVector(ProjectController.Instance.actualProject.awning.angle, value, (int) AwningBasics.Types.RoofPitch, false, ProjectController.Instance.basicsClamped);
            ProjectController.Instance.RefreshAwning(true);
        }
    }

    public void SelectHeating(int type)
    {
        ProjectController.Instance.AddUndo();
        // The type is stored as given; allowedTypes is not consulted here.
        ProjectController.Instance.actualProject.awning.heating.type = type;
        ProjectController.Instance.RefreshAwning(true);
    }

    public void HeatingCount(string value)
    {
        if (!string.IsNullOrEmpty(value))
        {
            ProjectController.Instance.AddUndo();
            // Heater count goes into the first back count; "7" becomes 5 for a 0 to 5 range, and
            // field index 0 is added to the heating clamp list.
            ProjectController.Instance.actualProject.awning.heating.backCounts[0].vector = SetDefaultInVector(ProjectController.Instance.actualProject.awning.heating.backCounts[0].vector, value, 0, false, ProjectController.Instance.heatingsBackClamped);
            ProjectController.Instance.RefreshAwning(true);
        }
    }

    public void InOut(float value)
    {
        // Unlike the other setters this adds no undo entry and no range check; every dimensioning
        // object is paused first.
        for (int i = 0; i < AwningDimensions.Length; i++)
        {
            AwningDimensions[i].Pause();
        }
        // The float is truncated toward zero, so 1234.9 is stored as 1234.
        ProjectController.Instance.actualProject.awning.inOut = (int)value;
        ProjectController.Instance.RefreshAwning(true);
    }

    public void SelectRoof(bool selected)
    {
        ProjectController.Instance.AddUndo();
        // Roof parts are shown or hidden immediately, before the stored flag changes and the
        // refresh runs.
        for (int i = 0; i < actualAwnings.RoofParts.Length; i++)
        {
            actualAwnings.RoofParts[i].SetActive(selected);
        }
        ProjectController.Instance.actualProject.awning.roof.selected = selected;
        ProjectController.Instance.RefreshAwning(true);
    }

    public void SwitchIKN(int type)
    {
        ProjectController.Instance.AddUndo();
        // The variant is switched with the type as passed, before the stored type is limited to 0
        // or 1.
        actualAwnings.SwitchVariants(type);
        Awning awning = ProjectController.Instance.actualProject.awning;
        // For 0 and 1 the width maximum is 12000, the projection maximum 4000, and the volant is
        // made available.
        type = Mathf.Clamp(type, 0, 1);
        awning.type = type;

        int widthValue = 0;
        int extValue = 0;

        switch (type)
        {
            case 0:
                widthValue = 12000;
                extValue = 4000;
                awning.volant.available = true;
                break;
            case 1:
                widthValue = 12000;
                extValue = 4000;
                awning.volant.available = true;
                break;
            case 2:
                widthValue = 6000;
                extValue = 3500;
                awning.volant.available = false;
                break;
        }
        // Rebuilds both ranges and resets the current values to the defaults 5500 and 3000, so the
        // user's previous width and projection are discarded rather than just re-limited.
        awning.width = new Vector3Int(2500, widthValue, defaultWidth);
        awning.ext = new Vector3Int(2000, extValue, defaultExt);

        ProjectController.Instance.RefreshAwning(true);
    }


}
