/*
 * Builds the 3D terrace model in the scene from a Terrazza configuration. Setup walks each entry
 * of Systems in order and stacks the systems side by side along z by their widths. From height,
 * front height and depth it derives the roof rise, the pitch and the sloped roof length, then
 * passes those numbers to parts, pillars, roof, LEDs, heating, shading and dimension objects. It
 * also writes derived limits and counts back into the configuration and into ProjectController's
 * active project, so the configuration doubles as output. Shared fields (overallDepth, extend,
 * roofExtend, roofBarOffsets, pillarOffsets) carry results from the per-system loop into the
 * single-front, vertical-shade, category and ube steps that follow it. The first call needs
 * initialSetup true, because only that path caches the transform used at the end; InOut and the
 * fabric-bar setters edit the active project and then request a refresh.
 */
using UnityEngine;

public class Terrazzas : MonoBehaviour
{
    // Basics...
    public TerrazzaSystem[] Systems;

    [Space(20f)]
    public bool singleBack;
    /// <summary>
    /// When true, the per-system pillar step is skipped and, after the loop, PillarSystems[0] alone
    /// spans the summed width of all systems. It also zeroes each system's dimension width and is
    /// passed to every roof.Set.
    /// </summary>
    public bool singleFront;

    // Pillar setup...
    [Space(20f)]
    public PillarSystem[] PillarSystems;

    // Reacting elements...
    public VerticalShadow VerticalShadowSystem;

    /// <summary>
    /// Optional; when assigned, it is updated last in Setup with the overall width, pillar offsets,
    /// hanging reductions and front lifts.
    /// </summary>
    public TerrazzaUBE ube;

    /// <summary>
    /// Set only in single-front mode, with the overall width and zero for depth and both heights.
    /// </summary>
    public Dimensioning[] Dimensions;

    // Objects within...
    int systemsCount;

    // Positioning...
    
    [Space(20f)]
    public FormObject[] Standards;
    /// <summary>
    /// Standards[i] and Specials[i] are switched as opposite pairs by SwitchSpecials, using the
    /// flag at index i.
    /// </summary>
    public FormObject[] Specials;
    
    public Extender[] TopExtenders;
    public Extender[] SubExtenders;

    /// <summary>
    /// Cached only when Setup runs with initialSetup true; the centring step at the end of every
    /// Setup uses it.
    /// </summary>
    private Transform thisTransform;

    /// <summary>
    /// Largest depth over all systems when there are several depths. With one depth it stays 0
    /// until the loop sets it to that depth plus the deepest building wall. Reset at the start of
    /// each Setup.
    /// </summary>
    int overallDepth = 0;
    /// <summary>
    /// Running sum of each system's extend, taken before overhang and shade extension are added.
    /// </summary>
    int overallExtend = 0;
    /// <summary>
    /// Sum of all widths, computed after the per-system loop and used for single-front pillars,
    /// dimensions, the first vertical front and ube.
    /// </summary>
    int overallWidth = 0;

    // Extensions...
    int extend = 0;

    int roofExtend = 0; // only for comparison between terrazzas...

    // Multi-Bars-Setups (Fixing/Compensation)...
    int roofCount = 0;

    // In order to compensate 'distributed roof filler fixing' for filler plus...
    private readonly int bearingOffset = 100;
    /// <summary>
    /// Per system, the two outer roof-bar offsets from distributedRoofBars. Index 0 is the left
    /// offset; index 1 is made relative to the far edge by subtracting the width. Filled only for
    /// cat below 3, otherwise the entry stays null.
    /// </summary>
    private int[][] roofBarOffsets;

    // Center pillar distribution...
    [HideInInspector] public float[][] pillarOffsets;

    /// <summary>
    /// Area lights and roof stripe objects are driven only for cat 2, from the LED stripe add-on.
    /// </summary>
    [Space(20f)]
    [Header("LED Stripes")]
    public Light[] AreaLights;

    /// <summary>
    /// StripeRoofOns are shown and StripeRoofOffs hidden when the roof stripe is selected, and the
    /// reverse when it is not.
    /// </summary>
    public GameObject[] StripeRoofOns;
    public GameObject[] StripeRoofOffs;
    /// <summary>
    /// Subtracted from the scaled depth for cat 3 index 0 before beta is computed, so the angle,
    /// the pitch and the extend all use a depth 128.5 raw units shorter.
    /// </summary>
    private readonly float pvRotationOffset = 0.1285f;

    [Space(20f)]
    [Header("PlazaViva")]
    public Transform[] DepthPillars;

    /// <summary>
    /// Index 0 of terrazza.addOns.fabricBars drives FabricBarTop and index 1 drives FabricBarLow;
    /// MoveFabricBars slides both lists along x together.
    /// </summary>
    public Transform[] FabricBarTop;
    public Transform[] FabricBarLow;

    /// <summary>
    /// SetCombi hides every PVSystem and then shows only the one whose index equals the PV combi
    /// value.
    /// </summary>
    public PVSystem[] PVSystems;
    /// <summary>
    /// Handed to VolantController as its only plus setter on the initial setup of cat 3 index 0.
    /// </summary>
    public VolantPlusSetter PVVolant;
    /// <summary>
    /// For cat 2 the front height is the height plus this value, so a 2500 height gives a 2405
    /// front, and the project pitch is forced to 0.
    /// </summary>
    private readonly int pureFrontOffset = -95;

    /// <summary>
    /// Shown or hidden with the housing add-on, only in the cat 3 index 0 block.
    /// </summary>
    public GameObject[] Housing;

    /// <summary>
    /// Its material's texture scale is updated by InOut from the object's z scale and the roof
    /// shade tiling.
    /// </summary>
    public Renderer FabricRemderer;
    /// <summary>
    /// Upper limit for the sub shade extend computed in Setup.
    /// </summary>
    private readonly int maxSubExtend = 5000;
    /// <summary>
    /// Upper limit for the top shade extend, which is the roof extend plus the shade extension.
    /// </summary>
    private readonly int maxTopExtend = 6000;

    /// <summary>
    /// Lays out every system from the configuration and writes derived values back into it. With
    /// initialSetup true it first does one-off work: compensators, part offsets, roof toggles,
    /// wall, pillar and shade initialisation, material colours and controller resets. Each system
    /// is then positioned and sized in turn. Values stay in raw units and are scaled by 0.001 only
    /// for transforms and trigonometry. widths and bldgWalls are read by system index, so each
    /// needs an entry per system; depths may hold one shared entry.
    /// </summary>
    public void Setup(Terrazza terrazza, bool initialSetup)
    {
        // Init
        overallDepth = 0;
        overallExtend = 0;
        roofExtend = 0;

        systemsCount = Systems.Length;
        // Per system, the roof rise in raw units including the front gutter offset; handed to
        // dimensions and ube.
        int[] hangingReductor = new int[systemsCount];
        // Per system, the extra front height of a system shallower than the deepest one; it stays
        // 0 with a single depth or for cat 2.
        float[] frontPlus = new float[systemsCount];

        if (initialSetup)
        {
            thisTransform = transform;

            for (int a = 0; a < systemsCount; a++)
            {
                // Init compensator fillers...
                if (Systems[a].roofBarAdder != null)
                {
                    // Runs only on the initial setup, so compensator fillers are added once per
                    // system.
                    Systems[a].roofBarAdder.Add();
                }

                for (int c = 0; c < Systems[a].parts.Length; c++)
                {
                    Systems[a].parts[c].Offsets();
                    if (Systems[a].roof != null) Systems[a].roof.AddToggleBehavior(TerrazzaController.Instance, a);
                }

                // SHADOW WALLS...
                if (Systems[a].walls != null) Systems[a].walls.Init(systemsCount, a);

                // Paint
                if (VerticalShadowSystem != null)
                {
                    // Cat 0 paints only the single-extender fronts, each with material 2. Other
                    // categories paint the left side with 0, the right side with 1 and each front
                    // c with material c+2.
                    if (terrazza.cat == 0)
                    {
                        if (VerticalShadowSystem.oneExtenderFronts != null)
                        {
                            for (int c = 0; c < VerticalShadowSystem.oneExtenderFronts.Length; c++)
                            {
                                VerticalShadowSystem.oneExtenderFronts[c].SetMaterial(ProjectController.Instance.VerticalMaterials[2]);
                            }
                        }
                    }
                    else
                    {
                        if (VerticalShadowSystem.twoExtenderLeft != null) VerticalShadowSystem.twoExtenderLeft.SetMaterial(ProjectController.Instance.VerticalMaterials[0]);
                        if (VerticalShadowSystem.twoExtenderRight != null) VerticalShadowSystem.twoExtenderRight.SetMaterial(ProjectController.Instance.VerticalMaterials[1]);
                        if (VerticalShadowSystem.twoExtenderFronts != null)
                        {
                            for (int c = 0; c < VerticalShadowSystem.twoExtenderFronts.Length; c++)
                            {
                                VerticalShadowSystem.twoExtenderFronts[c].SetMaterial(ProjectController.Instance.VerticalMaterials[c + 2]);
                            }
                        }
                    }
                }

                if (Systems[a].Toppers != null)
                {
                    for (int c = 0; c < Systems[a].Toppers.Length; c++)
                    {
                        // Top and sub shades take their material by system index, so the material
                        // arrays need an entry per system.
                        Systems[a].Toppers[c].Init(ProjectController.Instance.TopMaterials[a]);
                    }
                }

                if (Systems[a].Subbers != null)
                {
                    for (int c = 0; c < Systems[a].Subbers.Length; c++)
                    {
                        Systems[a].Subbers[c].Init(ProjectController.Instance.SubMaterials[a]);
                    }
                }
            }

            for (int a = 0; a < PillarSystems.Length; a++)
            {
                // Pillar systems are initialised with the category and their own index, separately
                // from the systems loop.
                PillarSystems[a].Init(terrazza.cat, a);
            }

            // Only cat 3 index 0 resets the volant controller and makes PVVolant its sole plus
            // setter.
            if (terrazza.cat == 3 && terrazza.index == 0)
            {
                VolantController.Instance.Set();
                VolantController.Instance.PlusSetters = new VolantPlusSetter[] { PVVolant };
            }

            // Adapt materials to selected colors...
            ProjectController.Instance.MetalMaterial.color = ColorFabricController.Instance.GetColor(terrazza.color);
            ColorFabricController.Instance.ResetDecorMaterials();
            ColorFabricController.Instance.LoadOnProjectStart(terrazza);
            ShadowingController.Instance.ResetVerticals();
        }

        // More basic stuff...
        Vector3 movement = Vector3.zero;

        // local positioning...
        float xOffset = 0;
        float hangs = 0;

        // Terrazza height = terrazza.height.vector.z
        // Terrazza front height = terrazza.heightFront.vector.z

        if (terrazza.depths.Length > 1)
        {
            // With several depths, overallDepth becomes the largest of them; with one depth it is
            // filled later inside the loop.
            for (int a = 0; a < terrazza.depths.Length; a++)
            {
                overallDepth = Mathf.Max(overallDepth, terrazza.depths[a].vector.z);
            }
        }

        // Both offset tables are rebuilt on every call; an entry stays null for a system that
        // skips its step.
        roofBarOffsets = new int[systemsCount][];
        pillarOffsets = new float[systemsCount][];

        for (int a = 0; a < systemsCount; a++)
        {
            // When the roof girder offers types, index 0 shows sObjects and index 1 shows
            // lObjects; any other index hides both.
            if (terrazza.roofGirder.types.Length != 0)
            {
                for (int c = 0; c < Systems[a].sObjects.Length; c++)
                {
                    Systems[a].sObjects[c].SetActive(terrazza.roofGirder.index == 0);
                }

                for (int c = 0; c < Systems[a].lObjects.Length; c++)
                {
                    Systems[a].lObjects[c].SetActive(terrazza.roofGirder.index == 1);
                }

                if (Systems[a].Toppers != null)
                {
                    for (int c = 0; c < Systems[a].Toppers.Length; c++)
                    {
                        Systems[a].Toppers[c].MainOffset(terrazza.roofGirder.index);
                    }
                }
            }

            // Movement...
            xOffset = -terrazza.bldgWalls[a].vector.z;
            movement.x = xOffset;
            movement.z = hangs;
            hangs += terrazza.widths[a].vector.z;

            // Bearings push the system 100 units further on x.
            if (terrazza.addOns.bearings.selected)
            {
                movement += Vector3.right * bearingOffset;

                // A system wider than 5000 gets a centre bearing. Width 7000 gives center 3500 and
                // a movable range of plus or minus 3500. Width 12000 gives center 6000 with the
                // range capped at plus or minus 5000. The stored z offset is clamped into that
                // range and added to the centre position.
                if (terrazza.widths[a].vector.z > 5000)
                {
                    int center = (int)(terrazza.widths[a].vector.z * 0.5f);
                    terrazza.addOns.bearings.centers[a] = true;
                    int centerOffset = Mathf.Min(center, 5000);

                    terrazza.addOns.bearings.centerOffsets[a].vector.x = -centerOffset;
                    terrazza.addOns.bearings.centerOffsets[a].vector.y = centerOffset;
                    terrazza.addOns.bearings.centerOffsets[a].vector.z = Mathf.Clamp(terrazza.addOns.bearings.centerOffsets[a].vector.z, -centerOffset, centerOffset);

                    Debug.Log(terrazza.addOns.bearings.centerOffsets[a].vector.ToString());

                    Systems[a].distributedBearing.Set(1, center + terrazza.addOns.bearings.centerOffsets[a].vector.z, 0);
                    Systems[a].distributedBearing.Show(true);
                }
                else
                {
                    terrazza.addOns.bearings.centers[a] = false;
                    Systems[a].distributedBearing.Show(false);
                }
            }
            // The bearing object follows the add-on flag even on widths where no centre bearing is
            // placed.
            Systems[a].bearing.gameObject.SetActive(terrazza.addOns.bearings.selected);
            Systems[a].transform.localPosition = movement * 0.001f;

            // Calculations...
            // Height and angle...
            float hVal = (terrazza.height.vector.z - terrazza.heightFront.vector.z) * 0.001f;
            // hVal is the rise between back and front height minus the category's front gutter
            // offset, in scaled units; the offset is added back once the angle is found.
            hVal -= TerrazzaController.Instance.frontGutterOffsets[terrazza.cat] * 0.001f;

            //Extend
            float dVal = 0;
            // One depth serves all systems; with several depths the deepest one sets a common
            // slope.
            if (terrazza.depths.Length == 1)
            {
                dVal = terrazza.depths[0].vector.z;
            }
            else
            {
                dVal = overallDepth;
            }
            dVal *= 0.001f;

            if (terrazza.cat == 3 && terrazza.index == 0)
            {
                dVal -= pvRotationOffset;
            }

            // beta is the roof's angle from vertical and angleVal its pitch from horizontal.
            // Example: rise 0.8 and depth 4.0 give atan(5), about 78.69 degrees, so angleVal is
            // about 11.31 degrees.
            float beta = Mathf.Atan(dVal / hVal);

            float angleVal = 90 - (beta * Mathf.Rad2Deg);

            // Extend...
            if (terrazza.bldgWalls.Length > 1)
            {
                // With per-system building walls the roof runs further back by the wall depth at
                // the same slope, so the rise grows in proportion: depth 4.0 plus wall 0.5 at
                // tan(beta) 5 gives a rise of 0.9.
                dVal += terrazza.bldgWalls[a].vector.z * 0.001f;

                hVal = dVal * 1 / Mathf.Tan(beta);
            }

            // Adding the gutter offset back makes hangingReductor the full rise in raw units, e.g.
            // 0.9 with a zero offset gives 900.
            hVal += TerrazzaController.Instance.frontGutterOffsets[terrazza.cat] * 0.001f;
            hangingReductor[a] = (int)(hVal * 1000);

            // Cat 2 is flat, so extend is simply the depth. Other categories use the sloped length
            // sqrt(rise² + depth²), e.g. rise 0.8 and depth 4.0 give 4079.
            if (terrazza.cat == 2)
            {
                extend = terrazza.depths[terrazza.depths.Length > 1 ? a : 0].vector.z;
            }
            else
            {
                if (terrazza.depths.Length > 1)
                {
                    // With several depths, each system uses its own depth against the common rise.
                    // frontPlus lifts its front by how much shorter it is than the deepest one.
                    dVal = terrazza.depths[a].vector.z * 0.001f;
                    extend = Mathf.RoundToInt(Mathf.Sqrt(hVal * hVal + dVal * dVal) * 1000);

                    frontPlus[a] = FrontHeightPlus(overallDepth, terrazza.depths[a].vector.z, beta);
                }
                else
                {
                    extend = Mathf.RoundToInt(Mathf.Sqrt(hVal * hVal + dVal * dVal) * 1000);
                }
            }

            overallExtend += extend;
            // roofExtend keeps the sloped length before overhang and shade extension are added to
            // extend below.
            roofExtend = extend;

            // Without roof frames a single frame is assumed, which also means one roof-bar field.
            if (terrazza.roofFrames != null)
            {
                roofCount = terrazza.roofFrames[a].vector.z;
            }
            else
            {
                roofCount = 1;
            }

            BoolValue[] vents = null;
            // vents stays null when the configuration has no roof vents.
            if (terrazza.addOns.roofVents != null)
            {
                vents = terrazza.addOns.roofVents[a].vents;
            }

            // Single-depth case: overallDepth becomes the depth plus the deepest building wall
            // when there are several walls, e.g. depth 4000 with walls 200 and 500 gives 4500.
            // Once it is non-zero, later systems reuse it.
            if (overallDepth == 0)
            {
                overallDepth = terrazza.depths[0].vector.z;
                int wallVal = 0;
                if (terrazza.bldgWalls.Length > 1)
                {
                    for (int c = 0; c < terrazza.bldgWalls.Length; c++)
                    {
                        wallVal = Mathf.Max(wallVal, terrazza.bldgWalls[c].vector.z);
                    }
                }
                overallDepth += wallVal;
            }

            if (Systems[a].roof != null)
            {
                // Model index 1 uses a roof overhang, per system when several are given. The
                // overhang is added to extend after roof.Set, so the roof gets the bare extend
                // while shades and Extend parts get the longer one.
                if (terrazza.model.index == 1)
                {
                    int overhang = 0;

                    if (terrazza.model.roofOverhangs.Length > 1)
                    {
                        overhang = terrazza.model.roofOverhangs[a].vector.z;
                    }
                    else
                    {
                        overhang = terrazza.model.roofOverhangs[0].vector.z;
                    }
                    
                    Systems[a].roof.Set(overallDepth, extend, overhang, terrazza.widths[a].vector.z, roofCount, singleFront, vents);

                    extend += overhang;
                }
                else
                {
                    Systems[a].roof.Set(overallDepth, extend, 0, terrazza.widths[a].vector.z, roofCount, singleFront, vents);
                }
            }

            // Cat 3 lengthens the roof shade further. Each shade segment's maximum becomes extend
            // and its current value is clamped to it, so inOuts must hold at least segments
            // entries.
            if (terrazza.shadowing.roof.available)
            {
                if (terrazza.cat == 3)
                {
                    extend += terrazza.shadowing.roof.extend.vector.z;
                }
                for (int c = 0; c < terrazza.shadowing.roof.segments.vector.z; c++)
                {
                    terrazza.shadowing.roof.inOuts[c].vector.y = extend;
                    terrazza.shadowing.roof.inOuts[c].vector.z = Mathf.Min(extend, terrazza.shadowing.roof.inOuts[c].vector.z);
                }
            }
            // These write to the active project in ProjectController, not to the terrazza
            // argument: the pitch is 0 for cat 2 and angleVal otherwise.
            if (terrazza.cat == 2)
            {
                ProjectController.Instance.actualProject.terrazza.pitch = 0;
                ProjectController.Instance.actualProject.terrazza.heightFront.vector.z = ProjectController.Instance.actualProject.terrazza.height.vector.z + pureFrontOffset;
            }
            else
            {
                ProjectController.Instance.actualProject.terrazza.pitch = angleVal;
            }

            // Each part takes its size by direction. Extend includes overhang and shade extension,
            // RoofExtend does not, and ExtendInOut follows the shade segment at the part's index
            // only when the roof shade exists.
            for (int c = 0; c < Systems[a].parts.Length; c++)
            {
                switch (Systems[a].parts[c].direction)
                {
                    case ProjectController.Directions.Extend:
                        Systems[a].parts[c].Set(extend);
                        break;
                    case ProjectController.Directions.RoofExtend:
                        Systems[a].parts[c].Set(roofExtend);
                        break;
                    case ProjectController.Directions.ExtendInOut:
                        if (terrazza.shadowing.roof.available)
                        {
                            Systems[a].parts[c].Set(terrazza.shadowing.roof.inOuts[Systems[a].parts[c].index].vector.z);
                        }
                        break;
                    case ProjectController.Directions.Depth:
                    case ProjectController.Directions.DepthAsWidth:
                        // Depth and DepthAsWidth both get this system's building wall plus its own
                        // depth, or plus the single shared depth.
                        float depthVal = terrazza.bldgWalls[a].vector.z;
                        if (terrazza.depths.Length == 1)
                        {
                            depthVal += terrazza.depths[0].vector.z;
                        }
                        else
                        {
                            depthVal += terrazza.depths[a].vector.z;
                        }
                        Systems[a].parts[c].Set(depthVal);

                        break;
                    case ProjectController.Directions.Height:
                        // Cat 2 parts stand at full height; the others stand at the front height
                        // plus the rise, which includes the gutter offset.
                        if (terrazza.cat == 2)
                        {
                            Systems[a].parts[c].Set(terrazza.height.vector.z);
                        }
                        else
                        {
                            Systems[a].parts[c].Set(terrazza.heightFront.vector.z + hVal * 1000f);
                        }
                        break;
                    case ProjectController.Directions.HeightFront:
                        // The front height is raised by frontPlus for shallower systems; cat 2
                        // uses the height plus pureFrontOffset instead.
                        float frontVal = terrazza.heightFront.vector.z + frontPlus[a];
                        if (terrazza.cat == 2)
                        {
                            frontVal = terrazza.height.vector.z + pureFrontOffset;
                        }
                        Systems[a].parts[c].Set(frontVal);
                        break;
                    case ProjectController.Directions.Width:
                        Systems[a].parts[c].Set(terrazza.widths[a].vector.z);
                        break;
                }
            }

            // Roof Fixation Bars...
            if (terrazza.cat < 3)
            {
                // Roof bars are divided into roofCount equal fields. Entries [0] and [1] of the
                // result are read, so it must hold at least two values. The second is turned into
                // an offset from the far edge by subtracting the width.
                roofBarOffsets[a] = Systems[a].distributedRoofBars.GetOffsets(roofCount - 1, terrazza.widths[a].vector.z / roofCount);
                roofBarOffsets[a][1] -= terrazza.widths[a].vector.z;
            }

            // Pillars setup...
            if (PillarSystems.Length > a && !singleFront)
            {
                // The left/right override applies only to the first and second system: the first
                // gets left, the second gets right.
                bool overrideLeft = false;
                bool overrideRight = false;

                if (terrazza.terrazzaPillars.pillarSets[a].useLeftRight.selected)
                {
                    overrideLeft = a == 0;
                    overrideRight = a == 1;
                }

                // The pillar system receives this system's width, depth, lifted front height and
                // roof-bar offsets, and returns one offset per pillar through pillarOffsets.
                PillarSystems[a].Set(
                    terrazza,
                    terrazza.terrazzaPillars.pillarSets[a],
                    terrazza.terrazzaPillars.steelInGutter.selected, 
                    terrazza.widths[a].vector.z,
                    terrazza.depths[terrazza.depths.Length > 1 ? a : 0].vector.z, 
                    terrazza.heightFront.vector.z + (int)frontPlus[a], 
                    terrazza.walls[1].vector.z, 
                    terrazza.terrazzaPillars.typeIndex,
                    roofBarOffsets[a],
                    overrideLeft,
                    overrideRight,
                    out pillarOffsets[a]);

                // The resulting pillar count is written back into the configuration.
                terrazza.terrazzaPillars.pillarSets[a].count.vector.z = pillarOffsets[a].Length;
            }

            if (terrazza.addOns.ledSystems != null)
            {
                for (int c = 0; c < Systems[a].distributedLeds.Length; c++)
                {
                    // The LED count fits the width minus the offset at both ends: width 5000,
                    // offset 250 and distance 1000 give floor(4.5) = 4 LEDs, spaced 5000 / 5 =
                    // 1000.
                    int ledCount = CountFromWidth(terrazza.widths[a].vector.z, terrazza.addOns.ledSystems[c].offset, terrazza.addOns.ledSystems[c].distance);
                    int ledWidth = terrazza.widths[a].vector.z / (ledCount + 1);

                    Systems[a].distributedLeds[c].Set(ledCount, ledWidth, terrazza.addOns.ledSystems[c].offset);
                    Systems[a].distributedLeds[c].Show(terrazza.addOns.ledSystems[c].selected);
                    Systems[a].distributedLeds[c].Switch(terrazza.addOns.ledSystems[c].isOn);
                }
            }

            if (terrazza.addOns.ledDesign != null)
            {
                // Design LEDs run along the sloped roof length, so count and spacing use
                // roofExtend instead of the width and are shared by every design distributor of
                // the system.
                int ledWidth = roofExtend;
                int ledCount = CountFromWidth(ledWidth, terrazza.addOns.ledDesign.offset, terrazza.addOns.ledDesign.distance);
                int ledDistance = ledWidth / (ledCount + 1);

                for (int c = 0; c < Systems[a].distributedDesignLeds.Length; c++)
                {
                    Systems[a].distributedDesignLeds[c].Set(ledCount, ledDistance, terrazza.addOns.ledDesign.offset);
                    Systems[a].distributedDesignLeds[c].Show(terrazza.addOns.ledDesign.selected);
                    Systems[a].distributedDesignLeds[c].Switch(terrazza.addOns.ledDesign.isOn);
                }
            }

            // Back heaters are spread evenly by the configured count, e.g. count 2 on width 6000
            // gives spacing 2000. Front heaters are hidden whenever heating is on.
            if (terrazza.addOns.heating.type > 0)
            {
                for (int b = 0; b < Systems[a].distributedHeatingsBack.Length; b++)
                {
                    int backCount = terrazza.addOns.heating.backCounts[a].vector.z;
                    Systems[a].distributedHeatingsBack[b].Set(backCount, terrazza.widths[a].vector.z / (backCount + 1), 0);
                    Systems[a].distributedHeatingsBack[b].Show(terrazza.addOns.heating.type > 0);
                }

                for (int b = 0; b < Systems[a].distributedHeatingsFront.Length; b++)
                {
                    Systems[a].distributedHeatingsFront[b].Show(false);
                }
            }

            for (int b = 0; b < Systems[a].originaleObjects.Length; b++)
            {
                // Only objects currently active are switched, so an object turned off here stays
                // off on later calls, including after a category change.
                if (Systems[a].originaleObjects[b].activeInHierarchy)
                {
                    Systems[a].originaleObjects[b].SetActive(terrazza.cat == 0);
                }
            }

            for (int b = 0; b < Systems[a].sempraObjects.Length; b++)
            {
                if (Systems[a].sempraObjects[b].activeInHierarchy)
                {
                    Systems[a].sempraObjects[b].SetActive(terrazza.cat == 1);
                }
            }

            // SHADOW DEPTH...
            if (terrazza.shadowing.tops != null)
            {
                    // A selected top shade's extend is the roof extend plus the shade extension,
                    // capped at maxTopExtend. The inOut maximum follows it and the current value
                    // is clamped. frontHeight blends from 175 to that maximum by the in/out ratio,
                    // e.g. maximum 3000 and current 1500 give 1587.5.
                    for (int b = 0; b < Systems[a].Toppers.Length; b++)
                    {
                        if (terrazza.shadowing.tops[a].selected)
                        {
                            int currentExtend = extend + terrazza.shadowing.tops[a].extend.vector.z;
                            currentExtend = Mathf.Min(currentExtend, maxTopExtend);

                            terrazza.shadowing.tops[a].inOut.vector.y = currentExtend;
                            terrazza.shadowing.tops[a].inOut.vector.z = Mathf.Min(terrazza.shadowing.tops[a].inOut.vector.z, terrazza.shadowing.tops[a].inOut.vector.y);
                            float frontHeight = Mathf.Lerp(175, terrazza.shadowing.tops[a].inOut.vector.y, (float)terrazza.shadowing.tops[a].inOut.vector.z / terrazza.shadowing.tops[a].inOut.vector.y);

                            Systems[a].Toppers[b].Set(terrazza.widths[a].vector.z, extend, currentExtend, frontHeight, roofBarOffsets[a][0]);

                            // The fabric bar is hung when the shade runs beyond 4000, beyond 2500
                            // on widths over 6000, or when the roof extend passes 3500 on widths
                            // over 5000.
                            bool hang = false;
                            if (currentExtend > 4000)
                            {
                                hang = true;
                            }
                            else if (terrazza.widths[a].vector.z > 6000 && currentExtend > 2500)
                            {
                                hang = true;
                            }
                            else if (terrazza.widths[a].vector.z > 5000 && extend > 3500)
                            {
                                hang = true;
                            }
                            Systems[a].Toppers[b].SwitchFabricBar(hang);
                        }
                        // Visibility follows the selection even when the sizing above is skipped.
                        Systems[a].Toppers[b].Show(terrazza.shadowing.tops[a].selected);
                    }
            }

            // SHADOW FRONT, BACK...
            if (terrazza.shadowing.subs != null)
            {
                    for (int b = 0; b < Systems[a].Subbers.Length; b++)
                    {
                        if (terrazza.shadowing.subs[a].selected)
                        {
                            // Cat 2 subs run 155 shorter than roofExtend. Other categories divide
                            // depth plus wall, less 107, by sin(beta), since 90 minus angleVal is
                            // beta. Example: 4000 at beta 78.69 degrees gives 3893 / 0.9806, about
                            // 3970.
                            int currentExtend = roofExtend;
                            if (terrazza.cat == 2)
                            {
                                currentExtend -= 155;
                            }
                            else
                            {
                                int depth = 0;
                                if (terrazza.depths.Length == 1)
                                {
                                    depth = terrazza.depths[0].vector.z;
                                }
                                else
                                {
                                    depth = terrazza.depths[a].vector.z;
                                }

                                if (terrazza.bldgWalls.Length == 1)
                                {
                                    depth += terrazza.bldgWalls[0].vector.z;
                                }
                                else
                                {
                                    depth += terrazza.bldgWalls[a].vector.z;
                                }

                                currentExtend = Mathf.RoundToInt((depth - 107) / (Mathf.Sin((90 - angleVal) * Mathf.Deg2Rad)));
                            }
                            // Capped at maxSubExtend. The in/out maximum sits 241 below the extend
                            // and the current value is clamped to it, e.g. 3970 gives a maximum of
                            // 3729.
                            currentExtend = Mathf.Min(currentExtend, maxSubExtend);
                            terrazza.shadowing.subs[a].extend.vector.y = currentExtend;
                            terrazza.shadowing.subs[a].extend.vector.z = currentExtend;
                            terrazza.shadowing.subs[a].inOut.vector.y = currentExtend - 241;
                            terrazza.shadowing.subs[a].inOut.vector.z = Mathf.Min(terrazza.shadowing.subs[a].inOut.vector.z, currentExtend - 241);

                            Systems[a].Subbers[b].Set(terrazza.widths[a].vector.z, extend, currentExtend, terrazza.shadowing.subs[a].inOut.vector.z, roofBarOffsets[a][0]);

                            // Shade LEDs use the same count and spacing rule as the system LEDs.
                            if (terrazza.shadowing.subs[a].led != null)
                            {
                                int ledCount = CountFromWidth(terrazza.widths[a].vector.z, terrazza.shadowing.subs[a].led.offset, terrazza.shadowing.subs[a].led.distance);
                                int ledWidth = terrazza.widths[a].vector.z / (ledCount + 1);

                                Systems[a].Subbers[b].LedDistributor.Set(ledCount, ledWidth, terrazza.shadowing.subs[a].led.offset);
                                Systems[a].Subbers[b].LedDistributor.Show(terrazza.shadowing.subs[a].led.selected);
                                Systems[a].Subbers[b].LedDistributor.Switch(terrazza.shadowing.subs[a].led.isOn);
                            }
                        }
                        Systems[a].Subbers[b].Show(terrazza.shadowing.subs[a].selected);
                    }
            }

            if (Systems[a].rotationPivots != null)
            {
                for (int b = 0; b < Systems[a].rotationPivots.Length; b++)
                {
                    // Pivots tilt by the pitch, negatively about z.
                    Systems[a].rotationPivots[b].localEulerAngles = Vector3.forward * -angleVal;
                }
            }

            for (int b = 0; b < Systems[a].Dimensions.Length; b++)
            {
                // In single-front mode the per-system width is 0, leaving the overall width to the
                // component's own Dimensions.
                int dimWidth = 0;
                if (!singleFront) dimWidth = terrazza.widths[a].vector.z;

                int dimDepth = 0;
                if (terrazza.depths.Length > 1)
                {
                    dimDepth = terrazza.depths[a].vector.z + terrazza.bldgWalls[a].vector.z;
                }
                else
                {
                    dimDepth = terrazza.depths[0].vector.z + terrazza.bldgWalls[a].vector.z;
                }

                // The heights passed are the back height (front plus rise) and the lifted front.
                Systems[a].Dimensions[b].Set (dimWidth, dimDepth, terrazza.heightFront.vector.z + hangingReductor[a], terrazza.heightFront.vector.z + (int)frontPlus[a], ProjectController.Instance.showDimensions);
            }
        
            if (terrazza.walls != null)
            {
                Systems[a].walls.Set(terrazza.walls);
            }

            for (int c = 0; c < Systems[a].heatings.Length; c++)
            {
                Systems[a].heatings[c].Set(terrazza.addOns.heating.type);
            }

            if (terrazza.addOns.heating.type > 0)
            {
                // The back heater height is limited to 100 below the height, and the chosen value
                // is clamped to that limit before being placed.
                terrazza.addOns.heating.backHeight.vector.y = terrazza.height.vector.z - 100;
                terrazza.addOns.heating.backHeight.vector.z = Mathf.Min(terrazza.addOns.heating.backHeight.vector.y, terrazza.addOns.heating.backHeight.vector.z);
                Systems[a].heatingBack.localPosition = new Vector3(Systems[a].heatingBack.localPosition.x, terrazza.addOns.heating.backHeight.vector.z * 0.001f, Systems[a].heatingBack.localPosition.z);
            }
        }

        // Cat 2 LED stripe colour is white up to 0.1; above that the value maps to a hue, e.g.
        // 0.55 gives hue 0.45 × 1.11 ≈ 0.4995 at full saturation and value.
        if (terrazza.cat == 2)
        {
            Color lColor = Color.white;
            if (terrazza.addOns.ledStripe.colorValue > 0.1f)
            {
                lColor = Color.HSVToRGB((terrazza.addOns.ledStripe.colorValue - 0.1f) * 1.11f, 1f, 1f);
            }

            ProjectController.Instance.LedColorMaterial.color = lColor;
            ProjectController.Instance.LedColorMaterial.SetColor("_EmissionColor", lColor);
            for (int c = 0; c < PillarSystems.Length; c++)
            {
                PillarSystems[c].LedStripe(terrazza.addOns.ledStripe.type);
            }

            for (int a = 0; a < StripeRoofOns.Length; a++)
            {
                StripeRoofOns[a].SetActive(terrazza.addOns.ledStripe.roofSelected);
            }

            for (int a = 0; a < StripeRoofOffs.Length; a++)
            {
                StripeRoofOffs[a].SetActive(!terrazza.addOns.ledStripe.roofSelected);
            }

            for (int c = 0; c < AreaLights.Length; c++)
            {
                AreaLights[c].enabled = terrazza.addOns.ledStripe.roofSelected;
                AreaLights[c].color = lColor;
            }

            // Check for Color-Decor
            ColorFabricController.Instance.SetDecor(terrazza.addOns.decor);
        }
        else
        {
            // Other categories switch the pillar LED stripes off with type 0.
            for (int c = 0; c < PillarSystems.Length; c++)
            {
                PillarSystems[c].LedStripe(0);
            }
        }

        // Shifts the whole model back by half the summed widths, centring it on z: widths 4000 and
        // 3000 sum to hangs 7000, giving z -3.5.
        thisTransform.position = -Vector3.forward * hangs * 0.0005f;

        overallWidth = 0;
        for (int a = 0; a < systemsCount; a++)
        {
            overallWidth += terrazza.widths[a].vector.z;
        }

        // Single front replaces the per-system pillars with one pillar run over the overall width.
        // It uses the first system's left bar offset and the last system's right one; with
        // bearings, the depth grows by bearingOffset.
        if (singleFront)
        {
            int halfLengthOffset = 0;
            if (terrazza.addOns.bearings.selected)
            {
                halfLengthOffset = bearingOffset;
            }
            int[] barOffset = new int[2] { roofBarOffsets[0][0], roofBarOffsets[roofBarOffsets.Length - 1][1] };

            PillarSystems[0].Set(
                terrazza,
                terrazza.terrazzaPillars.pillarSets[0],
                terrazza.terrazzaPillars.steelInGutter.selected,
                overallWidth,
                terrazza.depths[0].vector.z + halfLengthOffset,
                terrazza.heightFront.vector.z,
                terrazza.walls[1].vector.z,
                terrazza.terrazzaPillars.typeIndex,
                barOffset,
                false,
                false,
                out pillarOffsets[0]);

            terrazza.terrazzaPillars.pillarSets[0].count.vector.z = pillarOffsets[0].Length;

            for (int c = 0; c < Dimensions.Length; c++)
            {
                Dimensions[c].Set(overallWidth, 0, 0, 0, ProjectController.Instance.showDimensions);
            }
        }

        // Vertical shades by index: 0 left, 1 right, 2 and 3 the fronts of the first and second
        // system. Cat 0 uses the single-extender fronts and hides the two-extender ones; cat 1
        // also hides the matching single fronts. The first front is sized over the overall width,
        // the second over the second system's width.
        if (terrazza.shadowing.verticals != null)
        {
            for (int a = 0; a < terrazza.shadowing.verticals.Length; a++)
            {
                bool available = terrazza.shadowing.verticals[a].selected;

                Verticaller current = null;
                switch (a)
                {
                    case 0:
                        if (terrazza.cat > 0)
                        {
                            current = VerticalShadowSystem.twoLeft;
                            current.Show(true);
                        }
                        else
                        {
                            VerticalShadowSystem.twoLeft.Show(false);
                        }
                        break;
                    case 1:
                        if (terrazza.cat > 0)
                        {
                            current = VerticalShadowSystem.twoRight;
                            current.Show(true);
                        }
                        else
                        {
                            VerticalShadowSystem.twoRight.Show(false);
                        }
                        break;
                    case 2:
                        if (terrazza.cat > 0)
                        {
                            current = VerticalShadowSystem.twoFronts[a - 2];
                            if (terrazza.cat == 1)
                            {
                                VerticalShadowSystem.oneFronts[0].Show(false);
                            }
                        }
                        else
                        {
                            current = VerticalShadowSystem.oneFronts[a - 2];
                            VerticalShadowSystem.twoFronts[a - 2].Show(false);
                        }

                        if (available)
                        {
                            current.ScaleWidth(pillarOffsets[0], terrazza.shadowing.verticals[a], overallWidth * 0.001f);
                        }
                        break;
                    case 3:
                        if (terrazza.cat > 0)
                        {
                            if (VerticalShadowSystem.twoFronts.Length > 1)
                            {
                                current = VerticalShadowSystem.twoFronts[a - 2];
                            }

                            if (terrazza.cat == 1 && VerticalShadowSystem.oneFronts.Length > 1)
                            {
                                VerticalShadowSystem.oneFronts[1].Show(false);
                            }
                        }
                        else
                        {
                            current = VerticalShadowSystem.oneFronts[a - 2];
                            VerticalShadowSystem.twoFronts[a - 2].Show(false);
                        }

                        if (available)
                        {
                            current.ScaleWidth(pillarOffsets[1], terrazza.shadowing.verticals[a], terrazza.widths[1].vector.z * 0.001f);
                        }
                        break;
                }

                // An available shade gets its appearance only outside cat 0; an unavailable one is
                // hidden.
                if (current != null)
                {
                    if (available)
                    {
                        if (terrazza.cat != 0)
                        {
                            current.Appearance(terrazza.shadowing.verticals[a].type, terrazza.shadowing.verticals[a].form, terrazza.shadowing.verticals[a].plus.selected);
                        }
                    }
                    else
                    {
                        current.Show(false);
                    }
                }
            }

            // Cat 2 plus setters follow the plus flag of the first vertical.
            if (terrazza.cat == 2)
            {
                if (terrazza.shadowing.verticals[0].plus.selected)
                {
                    for (int a = 0; a < VerticalShadowSystem.VertiPlusSetter.Length; a++)
                    {
                        VerticalShadowSystem.VertiPlusSetter[a].Set(terrazza.shadowing.verticals);
                    }
                }
                else
                {
                    for (int a = 0; a < VerticalShadowSystem.VertiPlusSetter.Length; a++)
                    {
                        VerticalShadowSystem.VertiPlusSetter[a].Off();
                    }
                }
            }
        }
        
        // Cat 2: a special is forced on and locked when the matching under system has a lower type
        // or the matching vertical is selected. Otherwise it is unlocked and follows the stored
        // choice.
        if (terrazza.cat == 2)
        {
            bool[] specials = new bool[2];

            for (int a = 0; a < specials.Length; a++)
            {
                if (terrazza.ube.underSystems[a].lowerType > 0 || terrazza.shadowing.verticals[a].selected)
                {
                    terrazza.specials[a].available = false;
                    terrazza.specials[a].selected = true;
                    specials[a] = true;
                }
                else
                {
                    terrazza.specials[a].available = true;
                    specials[a] = terrazza.specials[a].selected;
                }
            }
            SwitchSpecials(specials);
        }
        else if (terrazza.cat == 3 && terrazza.index == 0)
        {
            // Cat 3 index 0: fabric bars move by half the final extend, and a volant locks out and
            // clears the lower bar.
            MoveFabricBars(extend);
            if (terrazza.addOns.volant.type > 0)
            {
                terrazza.addOns.fabricBars[1].available = false;
                terrazza.addOns.fabricBars[1].selected = false;
            }
            else
            {
                terrazza.addOns.fabricBars[1].available = true;
            }

            // Depth plus shade extension over 4000, e.g. 3500 plus 800, forces the top bar
            // selected.
            if (terrazza.depths[0].vector.z + terrazza.shadowing.roof.extend.vector.z > 4000)
            {
                terrazza.addOns.fabricBars[0].selected = true;
                SetFabricBars(new bool[] { terrazza.addOns.fabricBars[0].available, terrazza.addOns.fabricBars[1].selected });
            }
            else
            {
                SetFabricBars(new bool[] { terrazza.addOns.fabricBars[0].selected, terrazza.addOns.fabricBars[1].selected });
            }

            // Current combi check
            ShadowingController.Instance.SetCombiMenu();
            // The combination is reapplied on each Setup after the menu is set.
            SetCombi(terrazza);

            // Current volant check
            if (terrazza.addOns.volant.available && terrazza.addOns.volant.type > 0)
            {
                // With a volant, the special is switched on and the volant is angled by the
                // project pitch written earlier in this call.
                VolantController.Instance.ShowPlus(0, true, terrazza.addOns.volant.ext > 0);
                VolantController.Instance.SetVertical(ProjectController.Instance.actualProject.terrazza.pitch);

                SwitchSpecials(new bool[] { true });
            }
            else
            {
                VolantController.Instance.ShowPlus(0, false, false);
                SwitchSpecials(new bool[] { false });
            }

            for (int a = 0; a < Housing.Length; a++)
            {
                Housing[a].SetActive(terrazza.addOns.housing.selected);
            }
        }

        if (ube != null)
        {
            // ube receives the shared arrays after every system has filled them.
            ube.Set(terrazza, overallWidth, pillarOffsets, hangingReductor, frontPlus);
        }
    }

    /// <summary>
    /// Number of items that fit between offsets at both ends, computed as floor((width - 2·offset)
    /// / distance). Width 5000, offset 250 and distance 1000 give 4; callers then divide the width
    /// by count plus one for spacing.
    /// </summary>
    private int CountFromWidth(int width, float offset, int distance)
    {
        return Mathf.FloorToInt((width - 2f * offset) / distance);
    }

    /// <summary>
    /// Hides Standards[i] and shows Specials[i] when specials[i] is true, and the reverse when it
    /// is false. specials needs at least as many entries as the longer of the two lists, so the
    /// one-entry arrays from cat 3 fit only single-entry lists.
    /// </summary>
    public void SwitchSpecials(bool[] specials)
    {
        for (int a = 0; a < Standards.Length; a++)
        {
            for (int b = 0; b < Standards[a].objects.Length; b++)
            {
                Standards[a].objects[b].SetActive(!specials[a]);
            }
        }

        for (int a = 0; a < Specials.Length; a++)
        {
            for (int b = 0; b < Specials[a].objects.Length; b++)
            {
                Specials[a].objects[b].SetActive(specials[a]);
            }
        }
    }
    
    /// <summary>
    /// Stores a roof shade segment position and rescales the fabric texture to match. The scale is
    /// (z scale / tiling, value·0.001 / tiling) × 100, so z scale 3, tiling 2 and value 2000 give
    /// (150, 100). The truncated value goes to the active project before a refresh is requested.
    /// </summary>
    public void InOut(int index, float value)
    {
        float tiling = ProjectController.Instance.actualProject.terrazza.shadowing.roof.tiling;

        Vector2 scale = new Vector2(FabricRemderer.transform.localScale.z / (tiling), ((value * 0.001f) / tiling)) * 100;
        FabricRemderer.sharedMaterial.SetTextureScale("_MainTex", scale);

        ProjectController.Instance.actualProject.terrazza.shadowing.roof.inOuts[index].vector.z = (int)value;

        ProjectController.Instance.RefreshTerrazza(true);
    }

    /// <summary>
    /// Records the top fabric bar choice in the active project and requests a refresh;
    /// SetFabricBars shows the bar.
    /// </summary>
    public void SetFabricBarTop(bool isOn)
    {
        ProjectController.Instance.actualProject.terrazza.addOns.fabricBars[0].selected = isOn;
        ProjectController.Instance.RefreshTerrazza(true);
    }

    /// <summary>
    /// Same as the top setter, for index 1 of the fabric bars.
    /// </summary>
    public void SetFabricBarLow(bool isOn)
    {
        ProjectController.Instance.actualProject.terrazza.addOns.fabricBars[1].selected = isOn;
        ProjectController.Instance.RefreshTerrazza(true);
    }

    /// <summary>
    /// bars[0] toggles every top bar and bars[1] every low bar, so at least two entries are needed.
    /// </summary>
    public void SetFabricBars(bool[] bars)
    {
        for (int a = 0; a < FabricBarTop.Length; a++)
        {
            FabricBarTop[a].gameObject.SetActive(bars[0]);
        }

        for (int a = 0; a < FabricBarLow.Length; a++)
        {
            FabricBarLow[a].gameObject.SetActive(bars[1]);
        }
    }

    /// <summary>
    /// Moves all fabric bars to x = offset·0.0005, half the raw offset in scene units, e.g. extend
    /// 4000 gives 2.0; y and z are kept.
    /// </summary>
    public void MoveFabricBars(float offset)
    {
        offset *= 0.0005f;

        for (int a = 0; a < FabricBarTop.Length; a++)
        {
            FabricBarTop[a].localPosition = new Vector3(offset, FabricBarTop[a].localPosition.y, FabricBarTop[a].localPosition.z);
        }

        for (int a = 0; a < FabricBarLow.Length; a++)
        {
            FabricBarLow[a].localPosition = new Vector3(offset, FabricBarLow[a].localPosition.y, FabricBarLow[a].localPosition.z);
        }
    }

    /// <summary>
    /// Shows the PV combination chosen in the configuration. The left, right and first front
    /// verticals take type 0 with the chosen form, verticals are reset and every PV object is
    /// hidden. Then only the objects of PVSystems[combi] are shown, so combi must be a valid index.
    /// </summary>
    public void SetCombi(Terrazza terrazza)
    {
        int val = terrazza.shadowing.pvCombi.combi;
        int type = 0;
        int form = terrazza.shadowing.pvCombi.form;

        VerticalShadowSystem.twoLeft.Appearance(type, form, false);
        VerticalShadowSystem.twoRight.Appearance(type, form, false);
        VerticalShadowSystem.twoFronts[0].Appearance(type, form, false);

        ShadowingController.Instance.ResetVerticals();

        for (int a = 0; a < PVSystems.Length; a++)
        {
            for (int b = 0; b < PVSystems[a].objects.Length; b++)
            {
                PVSystems[a].objects[b].SetActive(false);
            }
        }

        for (int a = 0; a < PVSystems[val].objects.Length; a++)
        {
            PVSystems[val].objects[a].SetActive(true);
        }
    }

    /// <summary>
    /// Extra front height of a shallower system at the common slope: the depth shortfall divided by
    /// tan(beta). Depth 4000 against 3000 with tan(beta) 5 gives 200.
    /// </summary>
    private float FrontHeightPlus(float depth, float frontOffset, float beta)
    {
        return ((depth - frontOffset) * (1 / Mathf.Tan(beta)));
    }
}
