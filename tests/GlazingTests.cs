/*
 * Drives the configurator through text commands sent with Run and reads its state back with Show
 * and dotted paths. The tests assert on two things: the model data of the current project's
 * terrazza, and which scene and inspector objects are active. Every test first calls Roof, which
 * starts the app, creates a project and picks a category and product. The test then sends commands
 * in order and checks the result after each step. A test that needs a second product calls
 * Program.Quit before calling Roof again. Click turns a scene object's position into a screen
 * position and plays a mouse press and release as input commands.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GlazingTests : AppTest
{
    /// <summary>
    /// Ube has no trailing dot, so callers add an index and dot such as "[0]." before the child
    /// name. Ui, Pi, Vs and Si end in a dot and take a member name directly.
    /// </summary>
    const string Ube = "TerrazzaController.actualTerrazzas.ube.UbeSystems", Ui = "UbeInspector.", Pi = "PillarInspector.";
    const string Vs = "TerrazzaController.actualTerrazzas.VerticalShadowSystem.", Si = "ShadowingInspector.";
    /// <summary>
    /// T is read afresh on every access, so it always shows the state left by the last command.
    /// </summary>
    static Terrazza T => Show<Terrazza>("ProjectController.actualProject.terrazza");
    static UnderSystem U(int i) => T.ube.underSystems[i];
    /// <summary>
    /// When the path names a component, its game object is checked. Otherwise the path is read
    /// again as a GameObject. activeSelf is the object's own flag, so a child counts as on even
    /// when an inactive parent hides it.
    /// </summary>
    static bool Active(string path) => Show<object>(path) is Component c ? c.gameObject.activeSelf : Show<GameObject>(path).activeSelf;
    /// <summary>
    /// On needs every path active and Off needs none active, so Off fails as soon as any one of its
    /// paths is active.
    /// </summary>
    static bool On(params string[] paths) => paths.All(Active);
    static bool Off(params string[] paths) => !paths.Any(Active);
    /// <summary>
    /// Local z position; the tests read these values as metres, so a 1000 mm field shows as 1.
    /// </summary>
    static float Z(string path) => Show<Component>(path).transform.localPosition.z;
    static float Scale(string path) => Show<Transform>(path).localScale.y;
    /// <summary>
    /// The layout depends on what is selected. Pillars give [system, setter]; W50 elements give
    /// [under system, front, element].
    /// </summary>
    static int[] Indices => Show<int[]>(Pi + "actualIndices");

    /// <summary>
    /// The default roof has a 4000 deep left side, a 3000 deep right side and a 7000 front, and the
    /// worked numbers in the tests rely on these sizes.
    /// </summary>
    void Roof(string category = "Terrazzas", int product = 1)
    {
        Start();
        Run("ProjectController.CreateNew");
        Run("TerrazzaController.TerrazzasStart " + category);
        Run("TerrazzaController.SelectProduct " + product);
    }

    void Runs(params string[] lines)
    {
        foreach (var line in lines) Run(line);
    }

    // a left click where the camera sees the object
    void Click(string path)
    {
        // Only the projected x and y are sent as the mouse position; the depth in z is dropped.
        var p = Show<Camera>("ClickObject.Eye").WorldToScreenPoint(Show<GameObject>(path).transform.position);
        // The invariant culture keeps a dot as the decimal separator whatever the machine's locale
        // is. A frame after the press and another after the release let the press and the release
        // be handled one after the other.
        Runs(string.Format(CultureInfo.InvariantCulture, "input mouse {0} {1}", p.x, p.y), "input down 0", "frames 1", "input up 0", "frames 1");
    }

    [Fact]
    public void SideGlazingTypeShowsItsBarsAndClampsTheSegmentsToTheDepth()
    {
        const string C = Ube + "[0].Classic.";
        Roof();
        Run("UbeController.ClassicType [0,0,3]");
        Assert.Equal(3, U(0).classicType);
        Assert.True(On(C + "Side", C + "LiteUpperBar", C + "ClassicDividers.Centers[3]") && Off(C + "ClassicDividers.Centers[4]"));
        // 4000 deep: 4 to 6 segments, the 3 of the data raised to 4
        Assert.Equal(new Vector3Int(4, 6, 4), U(0).classics[0].count.vector);
        // The count field on left item row 1 shows the raised value, not the 3 held in the data.
        Assert.Equal("4", Show<string>(Ui + "LeftItems[1].MainInput.text"));

        // Lower type 1 is set first and then the classic type is set again. lowerType is back at 0
        // afterwards, so setting the classic type resets the lower type.
        Runs("UbeController.LowerType [0,0,1]", "UbeController.ClassicType [0,0,1]");
        Assert.Equal(0, U(0).lowerType);
        Assert.True(On(C + "ClassicLowerBar") && Off(C + "LiteLowerBar"));
        // Type 1 uses the classic lower bar; type 2 swaps it for the lite one.
        Run("UbeController.ClassicType [0,0,2]");
        Assert.True(On(C + "LiteLowerBar") && Off(C + "ClassicLowerBar"));
        Run("UbeController.ClassicType [0,0,0]");
        // Type 0 removes the side glazing and also hides the count row.
        Assert.True(Off(C + "Side", Ui + "LeftItems[1]"));
    }

    [Fact]
    public void GlazingSegmentCountOutsideTheRangeIsClampedAndFlagged()
    {
        Roof();
        // the right side is 3000 deep: 3 to 5 segments
        Runs("UbeController.ClassicType [1,0,3]", "UbeController.ClassicCount [1,0,\"9\"]");
        // The 9 is cut to the maximum of 5 and the count row's alert shows. The active dividers
        // run from Centers[0] to Centers[count − 1], so five segments light Centers[4] but not
        // Centers[5].
        Assert.Equal(new Vector3Int(3, 5, 5), U(1).classics[0].count.vector);
        Assert.True(On(Ui + "RightItems[1].Alert", Ube + "[1].Classic.ClassicDividers.Centers[4]") && Off(Ube + "[1].Classic.ClassicDividers.Centers[5]"));
        // 2 is below the minimum of 3 and is raised to 3.
        Run("UbeController.ClassicCount [1,0,\"2\"]");
        Assert.Equal(3, U(1).classics[0].count.vector.z);
        // A count inside 3..5 is kept as typed and clears the alert left by the earlier clamp.
        Run("UbeController.ClassicCount [1,0,\"4\"]");
        Assert.Equal(4, U(1).classics[0].count.vector.z);
        Assert.True(Off(Ui + "RightItems[1].Alert"));
    }

    [Fact]
    public void SideInfillLaysOutW17OrW50PanelsAndTakesThePureSideRail()
    {
        const string W = Ube + "[0].Seventeens[0]", F = Ube + "[0].Fifties[0]";
        Roof();
        Runs("UbeController.ClassicType [0,0,3]", "UbeController.LowerType [0,0,1]");
        // 4000 deep at 2000: 3 to 4 panels of 1333 mm with 30 mm overlap
        Assert.Equal(new Vector3Int(3, 4, 3), U(0).sevenTeens[0].count.vector);
        Assert.True(On(W, W + ".wstGlasses[2]", Ui + "LeftItems[3]", Ui + "LeftItems[4]") && Off(W + ".wstGlasses[3]"));
        // The 4000 depth over 3 panels gives 4/3 m per glass, plus 0.03 for the overlap: 1.333 +
        // 0.03 = 1.363.
        Assert.Equal(4f / 3 + 0.03f, Show<Transform>(W + ".wstGlasses[1].Glass").localScale.z, 3);

        // Lower type 2 swaps the W17 objects for W50. The 4000 depth allows 4 to 6 elements, and
        // with 4 chosen each is 1 m long, so Elements[1] sits at z 1.
        Run("UbeController.LowerType [0,0,2]");
        Assert.Equal(new Vector3Int(4, 6, 4), U(0).fiftys[0].count.vector);
        Assert.True(On(F + ".Elements[3]") && Off(W, F + ".Elements[4]"));
        Assert.Equal(1f, Z(F + ".Elements[1]"), 3);
        // The app is quit here so that Roof can start it again with the Pure product.
        Program.Quit();

        Roof("Pure", 0);
        Run("UbeController.LowerType [0,0,1]");
        // On the Pure roof the W17 rows move to the right item list. Special 0 ends up selected
        // but no longer available, while special 1 stays available.
        Assert.True(On(W, Ui + "RightItems[7]") && Off(Ui + "LeftItems[7]"));
        Assert.True(!T.specials[0].available && T.specials[0].selected && T.specials[1].available);
    }

    [Fact]
    public void FrontPlacementFollowsThePillarBaysAndResetsTheFronts()
    {
        Roof();
        // frontPos holds one entry per front, with the front zeros first and the front ones
        // second; both start at 1.
        Assert.Equal(new[] { 1, 1 }, T.ube.frontPos);
        // between posts: one bay on the first front, two on the second (posts at 0, 2, 4 m)
        Assert.True(On(Ui + "FrontZeroItems[1]", Ui + "FrontOneItems[5]") && Off(Ui + "FrontZeroItems[5]", Ui + "FrontOneItems[9]"));
        Runs("UbeController.FrontType [4,1,1]", "UbeController.UseStulp [4,1,true]", "UbeController.LowerPositionFrontOnes 0");
        // Moving the front ones to position 0 resets every front type of under system 4 to 0 and
        // clears the stulp, so the choices made just before are lost.
        Assert.Equal(new[] { 1, 0 }, T.ube.frontPos);
        Assert.All(U(4).frontTypes, t => Assert.Equal(0, t));
        Assert.False(U(4).sevenTeens[1].useStulp.selected);
        Assert.True(Off(Ui + "FrontOneItems[5]"));
        // At position 0 the front-one type dropdown offers 4 options; back at position 1 it offers
        // 3.
        Assert.Equal(4, Show<Dropdown>(Ui + "FrontOneItems[1].MainDropdown").options.Count);
        Run("UbeController.LowerPositionFrontZeros 0");
        Assert.Equal(new[] { 0, 0 }, T.ube.frontPos);
        Run("UbeController.LowerPositionFrontOnes 1");
        Assert.True(On(Ui + "FrontOneItems[5]"));
        Assert.Equal(3, Show<Dropdown>(Ui + "FrontOneItems[1].MainDropdown").options.Count);
    }

    [Fact]
    public void FrontElementPerBayIsLaidOutInItsBay()
    {
        const string S = Ube + "[4].", D = Ube + "[2].Classic.";
        Roof();
        Runs("UbeController.FrontType [4,0,1]", "UbeController.FrontType [4,1,2]");
        Assert.True(On(S + "Seventeens[0]", S + "Fifties[1]") && Off(S + "Fifties[0]", S + "Seventeens[1]"));
        // bay 2 of the second front: from 3 m + 2 m + half a post, 2000 less 1.5 posts wide
        Assert.Equal(5.056f, Z(S + "Fifties[1]"), 3);
        Assert.Equal(new Vector3Int(2, 3, 3), U(4).fiftys[1].count.vector);
        // Three elements share the roughly 1830 mm, 610 mm each, so Elements[1] starts 0.61 m into
        // the bay.
        Assert.Equal(0.61f, Z(S + "Fifties[1].Elements[1]"), 3);
        Assert.True(On(Ui + "FrontOneItems[3]", Ui + "FrontOneItems[6]", Ui + "FrontOneItems[8]"));

        // Type 0 empties the bay again.
        Run("UbeController.FrontType [4,1,0]");
        Assert.True(Off(S + "Fifties[1]"));
        // With the front zeros also at position 0, type 3 on under system 2 puts the classic
        // glazing on the front. Its dividers go up to Centers[5], and the side glazing stays off.
        Runs("UbeController.LowerPositionFrontZeros 0", "UbeController.FrontType [2,0,3]");
        Assert.True(On(D + "Front", D + "FrontDividers.Centers[5]") && Off(D + "Side", D + "FrontDividers.Centers[6]"));
        // glazing behind the posts over the 7000 front: 7 to 10 fields, the 4 of the data laid out as 7 of 1000 mm
        Assert.Equal(new Vector3Int(7, 10, 4), U(2).classics[0].count.vector);
        // Centers[1] lies 2 m along the front, which matches fields of 1000 mm.
        Assert.Equal(2f, Z(D + "FrontDividers.Centers[1]"), 3);
    }

    [Fact]
    public void W17PanelCountIsClampedAndMeetingPanelsKeepAnEvenCount()
    {
        const string W = Ube + "[0].Seventeens[0]";
        Roof();
        Runs("UbeController.ClassicType [0,0,3]", "UbeController.LowerType [0,0,1]", "UbeController.WSevenTeenCount [0,0,\"9\"]");
        // The 9 is cut to the maximum of 4 on the 4000 side, and the alert on the W17 count row
        // shows.
        Assert.Equal(4, U(0).sevenTeens[0].count.vector.z);
        Assert.True(On(Ui + "LeftItems[3].Alert"));
        Runs("UbeController.WSevenTeenCount [0,0,\"3\"]", "UbeController.UseStulp [0,0,true]");
        // Count 3 is set, then the stulp is turned on, and the count is back at 4. Panels that
        // meet in the middle need an even count.
        Assert.Equal(4, U(0).sevenTeens[0].count.vector.z);
        Run("UbeController.WSevenTeenCount [0,0,\"3\"]");
        // A second request for 3 while the stulp is on is raised to the even 4 instead of being
        // refused, and the stulp stays selected.
        Assert.Equal(4, U(0).sevenTeens[0].count.vector.z);
        Assert.True(U(0).sevenTeens[0].useStulp.selected);
        // two rails for four panels meeting in the middle, the handles on the meeting panels
        Assert.True(On(W + ".Rails[1]", W + ".wstGlasses[1].Handle", W + ".wstGlasses[2].Handle") && Off(W + ".Rails[2]", W + ".wstGlasses[0].Handle"));
        Runs("UbeController.UseStulp [0,0,false]", "TerrazzaController.Depths [0,\"4700\"]", "UbeController.WSevenTeenCount [0,0,\"2\"]");
        // The typed 2 is raised to 4, so the 4700 depth puts the minimum at four panels.
        Assert.Equal(4, U(0).sevenTeens[0].count.vector.z); // at most 4800 wide still four panels
    }

    [Fact]
    public void W50ElementsAreSetOneByOneInThePillarInspector()
    {
        const string E = Ube + "[4].Fifties[1].Elements";
        Roof();
        Runs("UbeController.FrontType [4,1,2]", "UbeController.WFiftyCount [4,1,\"1\"]");
        // One W50 element is below the bay's minimum of 2, so it becomes 2 and the count row's
        // alert shows.
        Assert.Equal(2, U(4).fiftys[1].count.vector.z);
        Assert.True(On(Ui + "FrontOneItems[6].Alert"));
        // WFiftySettings opens the pillar inspector on the W50 elements of under system 4, front
        // index 1, starting at element 0 of 3.
        Runs("UbeController.WFiftyCount [4,1,\"3\"]", "UbeController.WFiftySettings 4 1");
        Assert.Equal("GE<size=36> 1 </size>of<size=36> 3</size>", Show<string>(Pi + "CycleText.text"));
        Assert.True(On(Pi + "PillarUI", E + "[0].HighlightUI", E + "[2].ClickTarget"));
        // Last from the first element wraps round to the final one, index 2. The two Next steps
        // that follow go 2 → 0 → 1.
        Run("PillarInspector.Last");
        Assert.Equal(new[] { 4, 1, 2 }, Indices);
        Runs("PillarInspector.Next", "PillarInspector.Next");
        Assert.True(On(E + "[1].HighlightUI") && Off(E + "[0].HighlightUI"));

        // a window: its sill at most 1000 below the second front's 2081
        Runs("UbeController.WFiftyElementType [4,1,1,2]", "UbeController.WFiftyElementHeight [4,1,1,\"5000\"]", "PillarInspector.BuildUI");
        // The height vector holds (min, max, chosen). The typed 5000 is cut to the top of its
        // range, 1081, and the window frame sits at that height in metres.
        Assert.Equal(new Vector3Int(0, 1081, 1081), U(4).fiftys[1].elements[1].height.vector);
        Assert.True(On(E + "[1].FiftyTypes[1]", Pi + "UbeItems[3]") && Off(E + "[1].FiftyTypes[0]", Pi + "UbeItems[2]"));
        Assert.Equal(1.081f, Show<Transform>(E + "[1].WindowFrame").localPosition.y, 3);
        Runs("UbeController.WFiftyElementAutoWidth [4,1,1,false]", "UbeController.WFiftyElementWidth [4,1,1,\"900\"]");
        Assert.False(U(4).fiftys[1].elements[1].autoWidth);
        // a typed width in 700..1000 is kept, the automatic elements share the rest, each placed after the one before
        Assert.Equal((900, 466), (U(4).fiftys[1].elements[1].width.vector.z, U(4).fiftys[1].elements[2].width.vector.z));
        Assert.Equal(1.366f, Z(E + "[2]"), 3);
        // Type 0 turns the element back into one without a window frame.
        Run("UbeController.WFiftyElementType [4,1,1,0]");
        Assert.True(Off(E + "[1].Frame"));

        // Clicking element 0's click target selects it in the inspector and moves the highlight to
        // it.
        Click(E + "[0].ClickTarget");
        Assert.Equal(new[] { 4, 1, 0 }, Indices);
        Assert.True(On(E + "[0].HighlightUI") && Off(E + "[1].HighlightUI"));
        // Closing the inspector brings back the top menu and removes the highlight.
        Run("PillarInspector.Close");
        Assert.True(On(Pi + "TopMenus[0]") && Off(Pi + "PillarUI", E + "[0].HighlightUI"));
    }

    [Fact]
    public void FrontHeightAboveTheW17LimitRemovesW17Infills()
    {
        Roof("Pure", 0);
        Runs("UbeController.LowerType [1,0,1]", "UbeController.FrontType [2,0,1]");
        Assert.True(On(Ube + "[2].Seventeens[0]"));
        // Raising the height to 2900 resets the W17 lower type of under system 1 to 0 and resets
        // every front type of under system 2 to 0.
        Run("TerrazzaController.Height \"2900\"");
        Assert.Equal(0, U(1).lowerType);
        Assert.All(U(2).frontTypes, t => Assert.Equal(0, t));
        Assert.True(Off(Ube + "[1].Seventeens[0]", Ube + "[2].Seventeens[0]"));
        // asked again above 2800 a W17 infill is refused, W50 is taken
        Runs("UbeController.LowerType [1,0,1]", "UbeController.FrontType [2,0,1]");
        Assert.Equal((0, 0), (U(1).lowerType, U(2).frontTypes[0]));
        // W50 is still accepted at this height.
        Run("UbeController.LowerType [1,0,2]");
        Assert.Equal(2, U(1).lowerType);
    }

    [Fact]
    public void PillarInspectorWalksAllPillarsAndAClickSelectsOne()
    {
        const string P = "TerrazzaController.actualTerrazzas.PillarSystems";
        Roof();
        Run("TerrazzaController.EnablePillarSettings");
        // The cycle text counts the five pillars from 1.
        Assert.Equal("Pillar<size=36> 1 </size>of<size=36> 5</size>", Show<string>(Pi + "CycleText.text"));
        Assert.True(On(Pi + "PillarUI", P + "[0].PillarSetters[0].HighlightUI", P + "[1].PillarSetters[2].ClickTarget") && Off(Pi + "TopMenus[0]"));
        Assert.True(On(Pi + "PillarItems[1]", Pi + "PillarItems[3]") && Off(Pi + "PillarItems[2]", Pi + "UbeItems[0]"));
        Runs("PillarInspector.Next", "PillarInspector.Next");
        // The indices are [system, setter]. Two Next steps from [0,0] go to [0,1] and then [1,0],
        // so system 0 has two setters.
        Assert.Equal(new[] { 1, 0 }, Indices);
        Assert.True(On(P + "[1].PillarSetters[0].HighlightUI") && Off(P + "[0].PillarSetters[0].HighlightUI"));
        Runs("PillarInspector.Last", "PillarInspector.Last", "PillarInspector.Last");
        // Going back from [1,0] visits [0,1] and [0,0], then wraps round to the last setter,
        // [1,2]. That gives system 1 three setters, five pillars in all.
        Assert.Equal(new[] { 1, 2 }, Indices);

        Click(P + "[0].PillarSetters[1].ClickTarget");
        // The cycle text counts across all pillars, so setter 1 of system 0 shows as pillar 2 of
        // 5.
        Assert.Equal(new[] { 0, 1 }, Indices);
        Assert.Equal("Pillar<size=36> 2 </size>of<size=36> 5</size>", Show<string>(Pi + "CycleText.text"));
        Assert.True(On(P + "[0].PillarSetters[1].HighlightUI"));
        Run("PillarInspector.Close");
        // After closing, the click targets are hidden as well as the highlight.
        Assert.True(Off(Pi + "PillarUI", P + "[0].PillarSetters[1].HighlightUI", P + "[0].PillarSetters[1].ClickTarget"));
    }

    [Fact]
    public void VerticalsShowTheirGuideAndCassetteAndPreviewTheDrop()
    {
        const string L = Vs + "twoLeft.", Plus = Vs + "VertiPlusSetter[0].";
        Roof("Pure", 0);
        Run("TerrazzaController.SelectVertical [0,true]");
        // Selecting vertical 0 also selects special 0.
        Assert.True(T.shadowing.verticals[0].selected && T.specials[0].selected);
        Assert.True(On(L + "Main", L + "BoxLarge", Si + "VerticalItems[7]"));
        Runs("TerrazzaController.VerticalsType 2", "TerrazzaController.VerticalsForm 1");
        // As the asserts read it, VerticalsType writes to verticals[1] and VerticalsForm to
        // verticals[2].
        Assert.Equal((2, 1), (T.shadowing.verticals[1].type, T.shadowing.verticals[2].form));
        Assert.True(On(L + "BoxSmall", L + "VerticalObjects[2].formObjects[1].objects[0]"));
        Assert.True(Off(L + "VerticalObjects[0].mainObjects[0]", L + "VerticalObjects[2].formObjects[0].objects[0]"));
        Run("ShadowingController.VerticalsInOut [0,700.0]");
        // A drop of 700 sets the y scale of the extender's second scaler to 0.7, and
        // ResetVerticals puts it back at 0.95.
        Assert.Equal(0.7f, Scale(L + "Extenders[0].Scalers[1]"), 3);
        Run("ShadowingController.ResetVerticals");
        Assert.Equal(0.95f, Scale(L + "Extenders[0].Scalers[1]"), 3);

        // the plus variant: zips in square cassettes, and the left + front combination on the roof
        Runs("TerrazzaController.SelectVertical [2,true]", "TerrazzaController.VertiPlus true");
        // Turning the plus variant on resets the type and form of verticals[2] to 0 and marks plus
        // as selected on verticals[1].
        Assert.Equal((0, 0, true), (T.shadowing.verticals[2].type, T.shadowing.verticals[2].form, T.shadowing.verticals[1].plus.selected));
        Assert.True(On(L + "VertiPlusObjects[0]", Plus + "Combinations[4].objects[0]") && Off(Plus + "Standards[0]", Plus + "Combinations[0].objects[0]"));
        Run("TerrazzaController.VertiPlus false");
        // With plus off, the standard objects replace the plus ones again.
        Assert.True(On(Plus + "Standards[0]"));
        Run("TerrazzaController.SelectVertical [0,false]");
        Assert.True(Off(L + "Main", Si + "VerticalItems[7]"));
        Program.Quit();

        // a front over 6 m whose second pillar stands at 6.6 m has no post to split at
        Roof("Terrazzas", 3);
        Runs("TerrazzaController.Depths [0,\"2000\"]", "TerrazzaController.Widths [0,\"5000\"]", "TerrazzaController.Widths [1,\"5000\"]",
            "TerrazzaController.Widths [2,\"3200\"]", "TerrazzaController.ToggleSteelInGutter true", "TerrazzaController.SelectVertical [2,true]");
        // With steel in the gutter and these widths, the vertical is not selected at all, and none
        // of its objects are shown.
        Assert.False(T.shadowing.verticals[2].selected);
        Assert.True(Off(Vs + "oneFronts[0].Main", Vs + "oneFronts[0].Second.Main"));
    }

    [Fact]
    public void TopAndSubShadesExtendClampDropAndLight()
    {
        const string S = "TerrazzaController.actualTerrazzas.Systems", Led = S + "[1].Subbers[0].LedDistributor.";
        Roof();
        Run("ShadowingController.SelectTopper [0,true]");
        Assert.True(On(S + "[0].Toppers[0].ShadowObjects[0]", Si + "TopItems[2]") && Off(S + "[1].Toppers[0].ShadowObjects[0]", Si + "TopItems[4]"));
        Run("ShadowingController.TopsExtend [0,\"5000\"]");
        // The 5000 extension is cut to a maximum of 1000 and the alert shows. The shade's full
        // length becomes 5031.
        Assert.Equal((1000, 5031), (T.shadowing.tops[0].extend.vector.z, T.shadowing.tops[0].inOut.vector.y));
        Assert.True(On(Si + "TopItems[1].Alert"));
        // the drop runs from 175 at 0 to the whole shade: 1500 of 5031 lets down 1623
        Run("ShadowingController.TopsInOut [0,1500.0]");
        // The drop is linear: 175 + 1500 × (5031 − 175) / 5031 ≈ 1623, which appears as a scale of
        // 1.623.
        Assert.Equal(1.623f, Scale(S + "[0].Toppers[0].RoofExtender.Scalers[1]"), 3);

        Run("ShadowingController.SelectSubber [1,true]");
        // The sub shade adds inspector row 5, and the LED row 6 stays hidden until an LED is
        // selected.
        Assert.True(On(S + "[1].Subbers[0].ShadowObjects[0]", Si + "SubItems[5]") && Off(Si + "SubItems[6]"));
        Run("ShadowingController.SelectLed [1,true]");
        Assert.True(On(Led + "AddOnObjects[0]", Si + "SubItems[6]"));
        // A new LED starts switched off. SwitchLed swaps the renderer's shared material to the on
        // material.
        Assert.Equal("OffMaterial", Show<Renderer>(Led + "AddOnSwitchers[0].AddOnRenderer").sharedMaterial.name);
        Run("ShadowingController.SwitchLed [1,true]");
        Assert.Equal("OnMaterial", Show<Renderer>(Led + "AddOnSwitchers[0].AddOnRenderer").sharedMaterial.name);
        Run("ShadowingController.SubsInOut [1,5000.0]");
        // A 5000 drop beyond the range leaves the chosen value equal to its maximum, inOut.y.
        Assert.Equal(T.shadowing.subs[1].inOut.vector.y, T.shadowing.subs[1].inOut.vector.z);
        Run("ShadowingController.SubsInOut [1,1000.0]");
        // A 1000 drop on the sub shade gives a scale of exactly 1.
        Assert.Equal(1f, Scale(S + "[1].Subbers[0].RoofExtender.Scalers[1]"), 3);
    }

    [Fact]
    public void PergolaCombinationButtonsPickTheSideScreensAndTheRoofRollsOut()
    {
        const string Pv = "TerrazzaController.actualTerrazzas.PVSystems";
        Start();
        // The awning category 1 with product 0 opens the pergola, whose combination menu parent
        // holds 9 buttons and is 500 high.
        Runs("ProjectController.CreateNew", "AwningsController.AwningsStart 1", "TerrazzaController.SelectProduct 0");
        var parent = Show<RectTransform>("ShadowingController.PlazaVivaParent");
        Assert.Equal((9, 500f), (parent.childCount, parent.sizeDelta.y));
        Run("ShadowingController.ShowCombiMenu");
        Assert.True(On("ShadowingController.PlazaVivaMenu"));
        // The button's onClick is invoked directly, without mouse input, and Program.Settle runs
        // before the state is read.
        parent.GetChild(3).GetComponent<VolantButton>().Select.onClick.Invoke();
        Program.Settle();
        // Combination 3 makes the volant unavailable, shows its own roof objects and closes the
        // menu.
        Assert.Equal((3, false), (T.shadowing.pvCombi.combi, T.addOns.volant.available));
        Assert.True(On(Pv + "[3].objects[0]", Si + "PlazaVivaItems[3]", Si + "PlazaVivaItems[4]"));
        Assert.True(Off("ShadowingController.PlazaVivaMenu", Pv + "[0].objects[0]", Si + "PlazaVivaItems[5]"));
        Run("TerrazzaController.VerticalsFormPV 0");
        Assert.Equal(0, T.shadowing.pvCombi.form);
        Assert.True(On(Vs + "twoLeft.VerticalObjects[0].formObjects[0].objects[0]") && Off(Vs + "twoLeft.VerticalObjects[0].formObjects[1].objects[0]"));
        Run("ShadowingController.RoofsInOut [0,2000.0]");
        // The 2000 roll-out is stored as the chosen value of the first roof in/out.
        Assert.Equal(2000, T.shadowing.roof.inOuts[0].vector.z);
        parent.GetChild(0).GetComponent<VolantButton>().Select.onClick.Invoke();
        Program.Settle();
        // Combination 0 makes the volant available again.
        Assert.True(T.addOns.volant.available && Off(Si + "PlazaVivaItems[1]"));

        // a patio roof opened after the pergola shows its pillar count again
        Runs("ProjectController.CreateNew", "TerrazzaController.TerrazzasStart Terrazzas", "TerrazzaController.SelectProduct 1");
        Assert.True(On("TerrazzaInspector.PillarItems[2]"));
    }

    [Fact]
    public void SecondFrontBehindThePostsIsLaidOutInMetres()
    {
        const string S = Ube + "[4].";
        Roof();
        // The front ones are moved behind the posts before W50 is chosen for under system 4.
        Runs("UbeController.LowerPositionFrontOnes 0", "UbeController.FrontType [4,0,2]");
        // the 7000 front: 7 to 10 elements of 1000 mm
        Assert.Equal(new Vector3Int(7, 10, 7), U(4).fiftys[0].count.vector);
        Assert.Equal(1f, Z(S + "Fifties[0].Elements[1]"), 3);
        Assert.True(On(S + "Fifties[0].Elements[6]") && Off(S + "Fifties[0].Elements[7]"));
        // W17 on the same 7000 front allows 6 to 7 panels, and 6 is chosen.
        Run("UbeController.FrontType [4,0,1]");
        Assert.True(On(S + "Seventeens[0]"));
        Assert.Equal(new Vector3Int(6, 7, 6), U(4).sevenTeens[0].count.vector);
    }
}
