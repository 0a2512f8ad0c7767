/*
 * Drives the patio roof configurator by sending text commands to TerrazzaController and the
 * inspectors. It then reads back model fields, scene objects and inspector inputs by path,
 * checking how each edit clamps values, raises row alerts and lays out the 3D model. Most tests
 * begin with Roof, which starts the app, creates a project, opens a category and selects a
 * product. The small static readers (On, Local, Alert, Offsets, Input) all go through Show. A test
 * that opens a second session calls Program.Quit before starting again.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PatioRoofTests : AppTest
{
    /// <summary>
    /// Path prefixes: Model points into the shown roof, Sys into its first system, and Items into
    /// the rows of the roof inspector.
    /// </summary>
    const string Model = "TerrazzaController.actualTerrazzas.";
    const string Sys = Model + "Systems[0].", Items = "TerrazzaInspector.";
    /// <summary>
    /// Re-read on every access, so after an undo or a reload the asserts see whatever terrazza the
    /// current project holds now.
    /// </summary>
    static Terrazza T => Show<Terrazza>("ProjectController.actualProject.terrazza");
    /// <summary>
    /// A path that resolves to a Component is checked through its gameObject; any other path must
    /// resolve to a GameObject. Only activeSelf is read, so an object whose parent is hidden still
    /// counts as on.
    /// </summary>
    static bool On(string path) => Show<object>(path) is Component c ? c.gameObject.activeSelf : Show<GameObject>(path).activeSelf;
    static Vector3 Local(string path) => Show<Component>(path).transform.localPosition;
    /// <summary>
    /// A row is flagged when the Alert child under that inspector row is active.
    /// </summary>
    static bool Alert(string item) => On(Items + "" + item + ".Alert");
    /// <summary>
    /// Rounds to three decimals so that exact values such as 2f compare equal: 1.99999 becomes 2.
    /// </summary>
    static float[] Offsets(int set) => Show<float[][]>(Model + "pillarOffsets")[set].Select(f => MathF.Round(f, 3)).ToArray();

    /// <summary>
    /// Arguments follow the command name after a space; segment edits pass a JSON-style pair of
    /// index and text, as in [0,"9000"].
    /// </summary>
    void Tc(string command) => Run("TerrazzaController." + command);
    static string Input(string item) => Show<string>("TerrazzaInspector." + item + ".MainInput.text");

    /// <summary>
    /// The order matters: a project must exist before TerrazzasStart builds the product menu, and
    /// SelectProduct picks from that menu. The category defaults to Terrazzas.
    /// </summary>
    void Roof(int product, string category = "Terrazzas")
    {
        Start();
        Run("ProjectController.CreateNew");
        Tc("TerrazzasStart " + category);
        Tc("SelectProduct " + product);
    }

    /// <summary>
    /// Returns the numbers printed on the product buttons of one menu group, in child order.
    /// int.Parse throws if a button's Index label is not a number.
    /// </summary>
    static int[] Products(int group)
    {
        var groups = Show<RectTransform>("TerrazzaController.GroupParent");
        var parent = groups.GetChild(group).GetComponent<UIGroup>().ProductParent;
        return Enumerable.Range(0, parent.childCount).Select(i => int.Parse(parent.GetChild(i).GetComponent<UIProduct>().Index.text)).ToArray();
    }

    [Fact]
    public void EachCategoryBuildsItsTableAndMenuAndAProductButtonOpensTheModel()
    {
        Start();
        Run("ProjectController.CreateNew");
        Tc("TerrazzasStart Sempras");
        // The Sempras table holds 12 entries, and entry 9 belongs to category 1.
        Assert.Equal(12, Show<Terrazza[]>("TerrazzaController.Terrazzas").Length);
        Assert.Equal(1, Show<Terrazza[]>("TerrazzaController.Terrazzas")[9].cat);
        // The first group lists products 1 to 4 and the second group lists 10 to 12.
        Assert.Equal(new[] { 1, 2, 3, 4 }, Products(0));
        Assert.Equal(new[] { 10, 11, 12 }, Products(1));
        // Pure builds a single group with one product.
        Tc("TerrazzasStart Pure");
        Assert.Equal(1, Show<RectTransform>("TerrazzaController.GroupParent").childCount);
        Assert.Equal(new[] { 1 }, Products(0));
        // Going back to Terrazzas rebuilds the groups, so the second group exists again after Pure
        // had only one.
        Tc("TerrazzasStart Terrazzas");
        Assert.Equal(new[] { 10, 11, 12 }, Products(1));

        // Clicks the second button of the first group through its onClick; Settle lets the
        // frame-driven work finish before the asserts.
        var button = Show<RectTransform>("TerrazzaController.GroupParent").GetChild(0).GetComponent<UIGroup>().ProductParent.GetChild(1);
        button.GetComponent<UIProduct>().Select.onClick.Invoke();
        Program.Settle();
        // Choosing a product closes the product menu.
        Assert.False(On("TerrazzaController.ProductsUI"));
        Assert.Equal("typeAPentRoofOffsetEaves", T.key);
        Assert.Equal(2, Show<TerrazzaSystem[]>(Model + "Systems").Length);
        // depth 4000, heights 2500/2000 less the gutter 175: pitch 90° - atan(4 / 0.325)
        Assert.Equal(90 - Math.Atan(4 / 0.325) * 180 / Math.PI, T.pitch, 3);
        // Set 0 has front pillars at 0 and 3 m. Set 1 spreads three pillars over 4 m, one every 2
        // m.
        Assert.Equal(new[] { 0f, 3f }, Offsets(0));
        Assert.Equal(new[] { 0f, 2f, 4f }, Offsets(1));
        // The pillar setter's local z follows its offset, so the second pillar of set 1 sits at 2
        // m.
        Assert.Equal(2f, Local(Model + "PillarSystems[1].PillarSetters[1]").z, 3);
        Assert.Equal(-3.5f, Show<Transform>(Model + "transform").position.z, 3);
        Assert.Equal("3000", Input("BasicItems[0]"));
        Assert.Equal("4.6", Input("BasicItems[11]"));
    }

    [Fact]
    public void WidthsClampSpreadTheRestOverTheOtherSegmentAndSetTheRoofFrames()
    {
        Roof(1);
        // Segment 0 widens to 9000 without an alert, and its roof frame vector is recomputed to
        // (9, 18, 9).
        Tc("Widths [0,\"9000\"]");
        Assert.Equal((9000, 4000), (T.widths[0].vector.z, T.widths[1].vector.z));
        Assert.Equal(new Vector3Int(9, 18, 9), T.roofFrames[0].vector);
        Assert.False(Alert("BasicItems[0]"));

        // 9000 + 12000 passes the overall 14000: the other segment gets the rest
        Tc("Widths [1,\"20000\"]");
        // Segment 1 is clamped to 12000, segment 0 drops to 14000 - 12000 = 2000, and both width
        // rows are flagged.
        Assert.Equal((2000, 12000), (T.widths[0].vector.z, T.widths[1].vector.z));
        Assert.True(Alert("BasicItems[0]") && Alert("BasicItems[1]"));
        Assert.Equal(new Vector3Int(12, 24, 12), T.roofFrames[1].vector);
        // Once segment 0 is only 2000 wide, its pillar system shows two pillars.
        Assert.Equal(2, Show<int>(Model + "PillarSystems[0].activeCount"));

        // Unparseable text does not keep the earlier 12000. Segment 1 ends at 2000 with its row
        // flagged, segment 0's alert clears, and the input field shows the stored 2000.
        Tc("Widths [1,\"wide\"]");
        Assert.Equal(2000, T.widths[1].vector.z);
        Assert.True(Alert("BasicItems[1]"));
        Assert.False(Alert("BasicItems[0]"));
        Assert.Equal("2000", Input("BasicItems[1]"));
    }

    [Fact]
    public void BuildingOffsetsMoveTheSegmentAndDeepRoofsTakeGirderL()
    {
        Roof(2);
        // A building depth of 2500 is clamped to 2000 and flagged. The system then moves 2 m along
        // local x, which is 2000 mm.
        Tc("BuildingDepths [0,\"2500\"]");
        Assert.Equal(2000, T.bldgWalls[0].vector.z);
        Assert.True(Alert("BasicItems[3]"));
        Assert.Equal(-2f, Local(Sys + "transform").x, 3);

        // Ends this session so that Roof can start a fresh one with product 0.
        Program.Quit();
        Roof(0);
        Tc("RoofGirder 0");
        Assert.True(On(Sys + "sObjects[0]"));
        Assert.False(On(Sys + "lObjects[0]"));
        // A depth of 2500 keeps girder index 0.
        Tc("Depths [0,\"2500\"]");
        Assert.Equal((2500, 0), (T.depths[0].vector.z, T.roofGirder.index));
        // Deepening to 3500 switches the girder to index 1, shows its L objects and hides
        // inspector row 12.
        Tc("Depths [0,\"3500\"]");
        Assert.Equal(1, T.roofGirder.index);
        Assert.True(On(Sys + "lObjects[0]"));
        Assert.False(On(Items + "BasicItems[12]"));
    }

    [Fact]
    public void HeightsLimitTheFrontHeightAndTheWallsAndSetThePitch()
    {
        Roof(0);
        // Raising the height to 2800 sets the front height's limit (y) to 2500.
        Tc("Height \"2800\"");
        Assert.Equal(2800, T.height.vector.z);
        Assert.Equal(2500, T.heightFront.vector.y);
        // A front height of 2700 is clamped to that 2500 limit and flagged, and every wall's limit
        // (y) also becomes 2500.
        Tc("FrontHeight \"2700\"");
        Assert.Equal(2500, T.heightFront.vector.z);
        Assert.True(Alert("BasicItems[10]"));
        Assert.All(T.walls, w => Assert.Equal(2500, w.vector.y));
        // Same rule as the first test: 2800 - 2500 = 300, less the 175 gutter, leaves 0.125 m of
        // rise over a 3 m depth.
        Assert.Equal(90 - Math.Atan(3 / 0.125) * 180 / Math.PI, T.pitch, 3);
    }

    [Fact]
    public void PlusModelShowsTheOverhangAndItsAlertOnItsOwnRow()
    {
        Roof(0);
        // The Plus model shows its own inspector row and the PlusGlass, with an x scale of 0.46.
        Tc("Model 1");
        Assert.True(On(Items + "ProductModelItems[1]"));
        Assert.True(On(Sys + "roof.PlusGlass.gameObject"));
        Assert.Equal(0.46f, Show<Transform>(Sys + "roof.PlusGlass").localScale.x, 3);
        // An overhang of 2000 is clamped to 1000. The alert appears on the model row while the
        // project's roofOverhangsClamped list stays empty.
        Tc("RoofOverhangs [0,\"2000\"]");
        Assert.Equal(1000, T.model.roofOverhangs[0].vector.z);
        Assert.True(Alert("ProductModelItems[1]"));
        Assert.Empty(Show<System.Collections.IList>("ProjectController.roofOverhangsClamped"));
        // Going back to model 0 hides the PlusGlass again.
        Tc("Model 0");
        Assert.False(On(Sys + "roof.PlusGlass.gameObject"));
    }

    [Fact]
    public void RoofFramesSetTheGlasses()
    {
        Roof(0);
        // Six frames show glasses 0 to 5 and hide glass 6. Glass 1 ends with both a depth scale
        // and a local z of 0.666.
        Tc("SetRoofFrames [0,\"6\"]");
        Assert.True(On(Sys + "roof.MainGlasses[5].gameObject"));
        Assert.False(On(Sys + "roof.MainGlasses[6].gameObject"));
        Assert.Equal(0.666f, Show<Transform>(Sys + "roof.MainGlasses[1]").localScale.z, 3);
        Assert.Equal(0.666f, Local(Sys + "roof.MainGlasses[1]").z, 3);
        // Twenty frames are clamped to 8 and the roof frame row is flagged.
        Tc("SetRoofFrames [0,\"20\"]");
        Assert.Equal(8, T.roofFrames[0].vector.z);
        Assert.True(Alert("RoofframeItems[0]"));
    }

    [Fact]
    public void PillarTypeCountSteelAndLeftRightSetThePillarSets()
    {
        Roof(1);
        // Pillar type 0 also resets both front positions to 0 and shows the first mesh of that
        // type.
        Tc("PillarType 0");
        Assert.Equal(0, T.terrazzaPillars.typeIndex);
        Assert.Equal(new[] { 0, 0 }, T.ube.frontPos);
        Assert.True(On(Model + "PillarSystems[0].PillarSetters[0].pillarTypes[0].meshes[0]"));
        // Five pillars over set 1's 4 m span land 4 / (5 - 1) = 1 m apart.
        Tc("PillarCount [1,\"5\"]");
        Assert.Equal(new[] { 0f, 1f, 2f, 3f, 4f }, Offsets(1));
        // Fifty pillars are clamped to 8 and flagged on pillar row 4.
        Tc("PillarCount [1,\"50\"]");
        Assert.Equal(8, T.terrazzaPillars.pillarSets[1].count.vector.z);
        Assert.True(Alert("PillarItems[4]"));
        // Turning on steel in the gutter drops set 1 to two pillars.
        Tc("ToggleSteelInGutter true");
        Assert.True(T.terrazzaPillars.steelInGutter.selected);
        Assert.Equal(2, T.terrazzaPillars.pillarSets[1].count.vector.z);
        // The left/right option hides the first pillar of set 1 and makes its align option
        // unavailable.
        Tc("LeftRightPillar [1,true]");
        Assert.False(On(Model + "PillarSystems[1].PillarSetters[0].gameObject"));
        Assert.False(T.terrazzaPillars.pillarSets[1].pillars[0].alignPillar.available);
    }

    [Fact]
    public void PillarInspectorStepsThroughThePillarsAndSetsEachOne()
    {
        Roof(1);
        // Product 1 has two plus three pillars, so the cycle label counts five; the size tags are
        // rich text inside the label.
        Tc("EnablePillarSettings");
        Assert.True(On("PillarInspector.PillarUI"));
        Assert.Equal("Pillar<size=36> 1 </size>of<size=36> 5</size>", Show<string>("PillarInspector.CycleText.text"));
        // The indices are [set, pillar]. From [0,0], Next gives [0,1] and then rolls into set 1 as
        // [1,0].
        Run("PillarInspector.Next");
        Run("PillarInspector.Next");
        Assert.Equal(new[] { 1, 0 }, Show<int[]>("PillarInspector.actualIndices"));
        // The offset row appears only once the offset is turned on.
        Tc("EnablePillarOffset true");
        Assert.True(On("PillarInspector.PillarItems[2]"));
        Tc("PillarSideOffset \"300\"");
        Tc("PillarDischarge true");
        var pillar = T.terrazzaPillars.pillarSets[1].pillars[0];
        Assert.Equal((300, true, true), (pillar.sideOffset.vector.z, pillar.useOffset.selected, pillar.useDischarge.selected));
        // The 300 mm side offset moves that pillar's setter to a local z of 0.3. The discharge is
        // shown on pillar type 1.
        Assert.Equal(0.3f, Local(Model + "PillarSystems[1].PillarSetters[0]").z, 3);
        Assert.True(On(Model + "PillarSystems[1].PillarSetters[0].pillarTypes[1].discharges[0]"));

        // Last steps back from [1,0] to [0,1] and then to [0,0].
        Run("PillarInspector.Last");
        Run("PillarInspector.Last");
        Assert.Equal(new[] { 0, 0 }, Show<int[]>("PillarInspector.actualIndices"));
        // Aligning the first pillar sets its side offset to 1000, moves its offset to 1 m and
        // hides pillar row 1.
        Tc("AlignFirstPillar true");
        Assert.True(T.terrazzaPillars.pillarSets[0].pillars[0].alignPillar.selected);
        Assert.Equal(1000, T.terrazzaPillars.pillarSets[0].pillars[0].sideOffset.vector.z);
        Assert.Equal(1f, Offsets(0)[0]);
        Assert.False(On("PillarInspector.PillarItems[1]"));
        Program.Quit();

        // an offset on the Pure's last pillar, stored negative, drops its side vertical and the specials
        Roof(0, "Pure");
        // Selects vertical 1 first, so the asserts below can show that the offset turns it off
        // again.
        Tc("SelectVertical [1,true]");
        Tc("EnablePillarSettings");
        Run("PillarInspector.Last");
        Tc("EnablePillarOffset true");
        Tc("PillarSideOffset \"300\"");
        // The last pillar is pillar 1 of Pure's single set, and its offset is stored as -300.
        Assert.Equal(-300, T.terrazzaPillars.pillarSets[0].pillars[1].sideOffset.vector.z);
        Assert.False(T.shadowing.verticals[1].selected || T.specials.Any(s => s.selected) || T.specials[2].available);
    }

    [Fact]
    public void BearingsMoveTheRoofAndAddACentreBearingOnWideSegments()
    {
        Roof(0);
        // Bearings show the bearing object and move the system 0.1 m along local x. The centre
        // bearing row stays hidden at the default width.
        Tc("Bearings true");
        Assert.True(On(Sys + "bearing.gameObject"));
        Assert.Equal(0.1f, Local(Sys + "transform").x, 3);
        Assert.False(On(Items + "AddOnItems[32]"));
        // At 6000 wide, segment 0 gains a centre bearing and its row appears.
        Tc("Widths [0,\"6000\"]");
        Assert.True(T.addOns.bearings.centers[0]);
        Assert.True(On(Items + "AddOnItems[32]"));
        // The stored vector (-3000, 3000, 3000) holds the offset as z, clamped from 5000 to 3000
        // with the row flagged. The centre then sits at a local z of 6.
        Tc("BearingsOffset [0,\"5000\"]");
        Assert.Equal(new Vector3Int(-3000, 3000, 3000), T.addOns.bearings.centerOffsets[0].vector);
        Assert.True(Alert("AddOnItems[32]"));
        Assert.Equal(6f, Local(Sys + "distributedBearing.Centers[0]").z, 3);
    }

    [Fact]
    public void WallHeightsScaleTheWallsAndHideThoseAtZero()
    {
        Roof(0);
        // Wall 1 is asked for 9999 and clamped to 1900 with its row flagged. Wall 2 is never set
        // and stays 0.
        Tc("WallHeights [0,\"1500\"]");
        Tc("WallHeights [1,\"9999\"]");
        Assert.Equal((1500, 1900, 0), (T.walls[0].vector.z, T.walls[1].vector.z, T.walls[2].vector.z));
        Assert.True(Alert("WallItems[1]"));
        // The y scale is the height in metres: 1500 becomes 1.5.
        Assert.Equal(1.5f, Show<Transform>(Sys + "walls.Walls[0]").localScale.y, 3);
        // the side walls as deep as the roof and the back wall as wide, however often they are set
        Assert.Equal(3.2f, Show<Transform>(Sys + "walls.Walls[0]").localScale.x, 3);
        Assert.Equal(4.2f, Show<Transform>(Sys + "walls.Walls[1]").localScale.z, 3);
        // A wall at height 0 keeps its object but has its renderer disabled.
        Assert.True(Show<Transform>(Sys + "walls.Walls[0]").GetComponent<Renderer>().enabled);
        Assert.False(Show<Transform>(Sys + "walls.Walls[2]").GetComponent<Renderer>().enabled);
    }

    [Fact]
    public void LedsShowAndSwitch()
    {
        Roof(0);
        // Showing LEDs for segment 0 activates their objects and add-on row 2.
        Tc("ShowLeds [0,true]");
        Assert.True(On(Sys + "distributedLeds[0].AddOnObjects[0]"));
        Assert.True(On(Items + "AddOnItems[2]"));
        // Switching them on swaps the switcher's material to one named OnMaterial.
        Tc("SwitchLeds [0,true]");
        Assert.Equal("OnMaterial", Show<Renderer>(Sys + "distributedLeds[0].AddOnSwitchers[0].AddOnRenderer").sharedMaterial.name);
        // The design LEDs follow the same show-then-switch steps on their own objects and on row
        // 10.
        Tc("ShowLedDesign true");
        Assert.True(On(Sys + "distributedDesignLeds[0].AddOnObjects[0]"));
        Assert.True(On(Items + "AddOnItems[10]"));
        Tc("SwitchLedDesign true");
        Assert.True(T.addOns.ledDesign.isOn);
        Assert.Equal("OnMaterial", Show<Renderer>(Sys + "distributedDesignLeds[0].AddOnSwitchers[0].AddOnRenderer").sharedMaterial.name);
        // Hiding the LEDs turns off both their objects and their row.
        Tc("ShowLeds [0,false]");
        Assert.False(On(Sys + "distributedLeds[0].AddOnObjects[0]"));
        Assert.False(On(Items + "AddOnItems[2]"));
    }

    [Fact]
    public void HeatingTypeComesFromTheAllowedTypesAndSetsCountAndHeight()
    {
        Roof(0, "Sempras");
        // The argument indexes the list of allowed heating types, so choice 1 stores type 2. The
        // asserted heating object is index 1, not index 0.
        Tc("SelectHeating 1");
        Assert.Equal(2, T.addOns.heating.type);
        Assert.True(On(Sys + "heatings[0].Heatings[1]"));
        Assert.False(On(Sys + "heatings[0].Heatings[0]"));
        // Three back heaters leave three of the distributed centres active.
        Tc("HeatingsCountBack [0,\"3\"]");
        var centers = Show<Transform[]>(Sys + "distributedHeatingsBack[0].Centers");
        Assert.Equal(3, centers.Count(c => c.gameObject.activeSelf));
        // A height of 2450 is clamped to 2400 and flagged on row 35. The back heater is then
        // placed at 2.4 m.
        Tc("BackHeatingHeight \"2450\"");
        Assert.Equal(2400, T.addOns.heating.backHeight.vector.z);
        Assert.True(Alert("AddOnItems[35]"));
        Assert.Equal(2.4f, Local(Sys + "heatingBack").y, 3);
    }

    [Fact]
    public void RoofVentTogglesSetVentsAndShortenTheirGlass()
    {
        Roof(0);
        // The icons show toggles 0 to 3 and hide toggle 4.
        Tc("ShowRoofVentIcons");
        Assert.True(On(Sys + "roof.VentToggles[3].gameObject"));
        Assert.False(On(Sys + "roof.VentToggles[4].gameObject"));
        // Sets the toggle directly so that its listener fires; Settle lets the change reach the
        // model.
        Show<Transform>(Sys + "roof.VentToggles[1]").GetComponentInChildren<Toggle>().isOn = true;
        Program.Settle();
        Assert.True(T.addOns.roofVents[0].vents[1].selected);
        Assert.True(On(Sys + "roof.Vents[1].gameObject"));
        var glass = Show<Transform[]>(Sys + "roof.MainGlasses");
        // Glass 1, which holds the vent, is 0.5 narrower in x scale than glass 0.
        Assert.Equal(0.5f, glass[0].localScale.x - glass[1].localScale.x, 3);
        // The arguments are segment, vent and state; false removes the vent model again.
        Tc("ToggleRoofVents [0,1,false]");
        Assert.False(On(Sys + "roof.Vents[1].gameObject"));
        Tc("HideRoofVentIcons");
        Assert.False(On(Sys + "roof.VentToggles[0].gameObject"));
    }

    [Fact]
    public void PureLedStripesAndDecorColourTheirMaterials()
    {
        Roof(0, "Pure");
        // The roof stripe swaps its off object for its on object.
        Tc("LedStripeRoof true");
        Assert.True(On(Model + "StripeRoofOns[0]"));
        Assert.False(On(Model + "StripeRoofOffs[0]"));
        // Pillar stripe choice 2 shows LED combination index 1.
        Tc("LedStripePillars 2");
        Assert.True(On(Model + "PillarSystems[0].PillarSetters[0].LedCombis[1].objects[0]"));
        Tc("LedColor 0.5");
        // The expected colour uses the HSV formula written here, and only the blue channel is
        // compared.
        Assert.Equal(Color.HSVToRGB(0.4f * 1.11f, 1, 1).b, Show<Color>("ProjectController.LedColorMaterial.color").b, 3);

        Run("ColorFabricController.CreateDecorMenu");
        Assert.True(On("ColorFabricController.DecorUI"));
        // Picking a decor closes the decor menu and turns off the roof LED stripe.
        Run("ColorFabricController.SelectDecor 2");
        Assert.False(On("ColorFabricController.DecorUI"));
        Assert.False(T.addOns.ledStripe.roofSelected);
        // Roof and pillar decor take the decor colour, while the sides keep the metal colour until
        // DecorSides is turned on.
        Tc("DecorRoof true");
        Tc("DecorPillars true");
        var metal = Show<Color>("ProjectController.MetalMaterial.color");
        Assert.NotEqual(metal, Show<Color>("ProjectController.DecorRoofMaterial.color"));
        Assert.Equal(Show<Color>("ProjectController.DecorRoofMaterial.color"), Show<Color>("ProjectController.DecorPillarMaterial.color"));
        Assert.Equal(metal, Show<Color>("ProjectController.DecorSideMaterial.color"));
        Tc("DecorSides true");
        Assert.NotEqual(metal, Show<Color>("ProjectController.DecorSideMaterial.color"));
        // Turning the roof stripe on again deselects roof decor and returns the roof material to
        // the metal colour.
        Tc("LedStripeRoof true");
        Assert.False(T.addOns.decor.decorRoof.selected);
        Assert.Equal(metal, Show<Color>("ProjectController.DecorRoofMaterial.color"));
    }

    [Fact]
    public void ColourAndFabricMenusSetTheFrameAndTheShadeFabrics()
    {
        Roof(0);
        // Opens the colour list from the inspector row and clicks entry 5.
        Run("TerrazzaInspector.ColorItem.MainButton.onClick.Invoke");
        Run("Searcher.ColorList[5].button.ColorFabricButton.Select.onClick.Invoke");
        Assert.Equal("RAL 7039", T.color.name);
        Assert.Equal(108 / 255f, Show<Color>("ProjectController.MetalMaterial.color").r, 4);
        Assert.Equal("RAL 7039", Show<string>("TerrazzaInspector.ColorItem.ContentText.text"));

        // Each tuple holds the fabric menu type, the list index to pick and the names of the
        // fabric groups that menu must show.
        foreach (var (type, pick, groups) in new[] { (1, 10, "my_collections glasfaserscreen perluca starscreen soltis"),
            (2, 4, "modern_basics_blue my_collections perluca"), (3, 0, "modern_basics_blue my_collections") })
        {
            Run("ColorFabricController.CreateFabricsMenu " + type + " -1");
            Assert.Equal(groups, string.Join(" ", Show<GameObject[]>("ColorFabricController.FabricObjects").Where(g => g.activeSelf).Select(g => g.name)));
            Run("Searcher.FabricList[" + pick + "].button.ColorFabricButton.Select.onClick.Invoke");
        }
        // Each pick sets a fabric code, and the matching material takes the texture named after
        // that code with a _4 suffix.
        Assert.Equal("50-202", T.shadowing.verticalFabric.fabric);
        Assert.Equal("50-202_4", Show<Texture>("ProjectController.VerticalMaterials[2].mainTexture").name);
        Assert.Equal(("3-847", "3-847_4"), (T.shadowing.subFabric.fabric, Show<Texture>("ProjectController.SubMaterials[2].mainTexture").name));
        Assert.Equal(("1-102", "1-102_4"), (T.shadowing.topFabric.fabric, Show<Texture>("ProjectController.TopMaterials[1].mainTexture").name));
    }

    [Fact]
    public void PergolaRoofExtendHousingAndRoofFabric()
    {
        Start();
        Run("ProjectController.CreateNew");
        // The awnings menu's product 0 opens as a terrazza with category 3, so TerrazzaController
        // commands apply to it.
        Run("AwningsController.AwningsStart 1");
        Tc("SelectProduct 0");
        Assert.True(Show<bool>("ProjectController.isTerrazza"));
        Assert.Equal(3, T.cat);
        int inOut = T.shadowing.roof.inOuts[0].vector.y;
        // Extending the roof to 800 raises the y of inOut 0 by 300 from its earlier value.
        Tc("RoofExtend \"800\"");
        Assert.Equal(800, T.shadowing.roof.extend.vector.z);
        Assert.Equal(inOut + 300, T.shadowing.roof.inOuts[0].vector.y);
        // An extension of 5 is raised to the minimum of 150 and flagged.
        Tc("RoofExtend \"5\"");
        Assert.Equal(150, T.shadowing.roof.extend.vector.z);
        Assert.True(Alert("RoofItems[2]"));
        // Showing the housing activates its model and turns on add-on toggle 36.
        Tc("ShowHousing true");
        Assert.True(On(Model + "Housing[0]"));
        Assert.True(Show<bool>("TerrazzaInspector.AddOnItems[36].MainToggle.isOn"));
        Run("TerrazzaInspector.RoofItems[0].MainButton.onClick.Invoke");
        Run("Searcher.FabricList[2].button.ColorFabricButton.Select.onClick.Invoke");
        Assert.Equal("1-130", T.shadowing.roof.fabric);
        Assert.Equal("1-130_4", Show<Texture>("ProjectController.FabricMaterials[0].mainTexture").name);
    }

    [Fact]
    public void UndoRestoresAnEditAndASavedRoofReopens()
    {
        Roof(1);
        Tc("Widths [0,\"5000\"]");
        // Set 1 goes from three pillars to four.
        Tc("PillarCount [1,\"4\"]");
        // The first undo brings back three pillars but keeps the width of 5000.
        Run("ProjectController.Undo");
        Assert.Equal(5000, T.widths[0].vector.z);
        Assert.Equal(3, Show<int>(Model + "PillarSystems[1].activeCount"));
        // The second undo returns the width to 3000 and refills its input field.
        Run("ProjectController.Undo");
        Assert.Equal(3000, T.widths[0].vector.z);
        Assert.Equal("3000", Input("BasicItems[0]"));
        Tc("Widths [1,\"6000\"]");
        // Saving under a name and then quitting lets the second session load the roof from disk.
        Run("ProjectController.SetTempName Roof");
        Run("ProjectController.SaveActualProject false");
        Program.Quit();

        Start();
        // The project list holds only this save, so index 0 is it.
        Run("ProjectController.SelectProject 0");
        Run("ProjectController.StartConfiguration");
        Assert.Equal(("Roof", 6000), (Show<string>("ProjectController.actualProject.name"), T.widths[1].vector.z));
        Assert.Equal(2, Show<TerrazzaSystem[]>(Model + "Systems").Length);
        // The last pillar of set 1 sits at the end of the 6000 segment, at 6 m.
        Assert.Equal(6f, Offsets(1).Last());
    }
}
