using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GlazingTests : AppTest
{
    const string Ube = "TerrazzaController.actualTerrazzas.ube.UbeSystems";
    const string Vs = "TerrazzaController.actualTerrazzas.VerticalShadowSystem.";
    static Terrazza T => Show<Terrazza>("ProjectController.actualProject.terrazza");
    static UnderSystem U(int i) => T.ube.underSystems[i];
    static bool On(string path) => Show<object>(path) is Component c ? c.gameObject.activeSelf : Show<GameObject>(path).activeSelf;
    static float Z(string path) => Show<Component>(path).transform.localPosition.z;

    void Roof(string category = "Terrazzas", int product = 1)
    {
        Start();
        Run("ProjectController.CreateNew");
        Run("TerrazzaController.TerrazzasStart " + category);
        Run("TerrazzaController.SelectProduct " + product);
    }

    // a left click where the camera sees the object
    void Click(string path)
    {
        var p = Show<Camera>("ClickObject.Eye").WorldToScreenPoint(Show<GameObject>(path).transform.position);
        Run(string.Format(CultureInfo.InvariantCulture, "input mouse {0} {1}", p.x, p.y));
        foreach (var line in new[] { "input down 0", "frames 1", "input up 0", "frames 1" }) Run(line);
    }

    [Fact]
    public void SideGlazingTypeShowsItsBarsAndClampsTheSegmentsToTheDepth()
    {
        Roof();
        Run("UbeController.ClassicType [0,0,3]");
        Assert.Equal(3, U(0).classicType);
        Assert.True(On(Ube + "[0].Classic.Side") && On(Ube + "[0].Classic.LiteUpperBar") && On(Ube + "[0].Classic.ClassicDividers.Centers[3]"));
        Assert.False(On(Ube + "[0].Classic.ClassicDividers.Centers[4]"));
        // side 4000 deep: 4 to 6 segments, the 3 of the data raised to 4
        Assert.Equal(new Vector3Int(4, 6, 4), U(0).classics[0].count.vector);
        Assert.Equal("4", Show<string>("UbeInspector.LeftItems[1].MainInput.text"));

        Run("UbeController.LowerType [0,0,1]");
        Run("UbeController.ClassicType [0,0,1]");
        Assert.Equal(0, U(0).lowerType);
        Assert.True(On(Ube + "[0].Classic.ClassicLowerBar") && !On(Ube + "[0].Classic.LiteLowerBar"));
        Run("UbeController.ClassicType [0,0,2]");
        Assert.True(On(Ube + "[0].Classic.LiteLowerBar") && !On(Ube + "[0].Classic.ClassicLowerBar"));
        Run("UbeController.ClassicType [0,0,0]");
        Assert.False(On(Ube + "[0].Classic.Side"));
        Assert.False(On("UbeInspector.LeftItems[1]"));
    }

    [Fact]
    public void GlazingSegmentCountOutsideTheRangeIsClampedAndFlagged()
    {
        Roof();
        Run("UbeController.ClassicType [1,0,3]");
        // the right side is 3000 deep: 3 to 5 segments
        Run("UbeController.ClassicCount [1,0,\"9\"]");
        Assert.Equal(new Vector3Int(3, 5, 5), U(1).classics[0].count.vector);
        Assert.True(On("UbeInspector.RightItems[1].Alert"));
        Assert.True(On(Ube + "[1].Classic.ClassicDividers.Centers[4]") && !On(Ube + "[1].Classic.ClassicDividers.Centers[5]"));
        Run("UbeController.ClassicCount [1,0,\"2\"]");
        Assert.Equal(3, U(1).classics[0].count.vector.z);
        Run("UbeController.ClassicCount [1,0,\"4\"]");
        Assert.Equal(4, U(1).classics[0].count.vector.z);
        Assert.False(On("UbeInspector.RightItems[1].Alert"));
    }

    [Fact]
    public void SideInfillLaysOutW17OrW50PanelsAndTakesThePureSideRail()
    {
        Roof();
        Run("UbeController.ClassicType [0,0,3]");
        Run("UbeController.LowerType [0,0,1]");
        // 4000 deep at 2000: 3 to 4 panels of 1333 mm with 30 mm overlap
        Assert.Equal(new Vector3Int(3, 4, 3), U(0).sevenTeens[0].count.vector);
        Assert.True(On(Ube + "[0].Seventeens[0]") && On(Ube + "[0].Seventeens[0].wstGlasses[2]"));
        Assert.False(On(Ube + "[0].Seventeens[0].wstGlasses[3]"));
        Assert.Equal(4f / 3 + 0.03f, Show<Transform>(Ube + "[0].Seventeens[0].wstGlasses[1].Glass").localScale.z, 3);
        Assert.True(On("UbeInspector.LeftItems[3]") && On("UbeInspector.LeftItems[4]"));

        Run("UbeController.LowerType [0,0,2]");
        Assert.False(On(Ube + "[0].Seventeens[0]"));
        Assert.Equal(new Vector3Int(4, 6, 4), U(0).fiftys[0].count.vector);
        Assert.True(On(Ube + "[0].Fifties[0].Elements[3]") && !On(Ube + "[0].Fifties[0].Elements[4]"));
        Assert.Equal(1f, Z(Ube + "[0].Fifties[0].Elements[1]"), 3);
        Program.Quit();

        Roof("Pure", 0);
        Run("UbeController.LowerType [0,0,1]");
        Assert.True(On(Ube + "[0].Seventeens[0]"));
        Assert.False(T.specials[0].available);
        Assert.True(T.specials[0].selected && T.specials[1].available);
        Assert.False(On("UbeInspector.LeftItems[7]"));
        Assert.True(On("UbeInspector.RightItems[7]"));
    }

    [Fact]
    public void FrontPlacementFollowsThePillarBaysAndResetsTheFronts()
    {
        Roof();
        Assert.Equal(new[] { 1, 1 }, T.ube.frontPos);
        // between posts: one bay on the first front, two on the second (posts at 0, 2, 4 m)
        Assert.True(On("UbeInspector.FrontZeroItems[1]") && !On("UbeInspector.FrontZeroItems[5]"));
        Assert.True(On("UbeInspector.FrontOneItems[5]") && !On("UbeInspector.FrontOneItems[9]"));
        Run("UbeController.FrontType [4,1,1]");
        Run("UbeController.UseStulp [4,1,true]");
        Run("UbeController.LowerPositionFrontOnes 0");
        Assert.Equal(new[] { 1, 0 }, T.ube.frontPos);
        Assert.All(U(4).frontTypes, t => Assert.Equal(0, t));
        Assert.False(U(4).sevenTeens[1].useStulp.selected);
        Assert.False(On("UbeInspector.FrontOneItems[5]"));
        Assert.Equal(4, Show<Dropdown>("UbeInspector.FrontOneItems[1].MainDropdown").options.Count);
        Run("UbeController.LowerPositionFrontZeros 0");
        Assert.Equal(new[] { 0, 0 }, T.ube.frontPos);
        Run("UbeController.LowerPositionFrontOnes 1");
        Assert.True(On("UbeInspector.FrontOneItems[5]"));
        Assert.Equal(3, Show<Dropdown>("UbeInspector.FrontOneItems[1].MainDropdown").options.Count);
    }

    [Fact]
    public void FrontElementPerBayIsLaidOutInItsBay()
    {
        Roof();
        Run("UbeController.FrontType [4,0,1]");
        Run("UbeController.FrontType [4,1,2]");
        Assert.True(On(Ube + "[4].Seventeens[0]") && On(Ube + "[4].Fifties[1]"));
        Assert.False(On(Ube + "[4].Fifties[0]") || On(Ube + "[4].Seventeens[1]"));
        // bay 2 of the second front: from 3 m + 2 m + half a post, 2000 less 1.5 posts wide
        Assert.Equal(5.056f, Z(Ube + "[4].Fifties[1]"), 3);
        Assert.Equal(new Vector3Int(2, 3, 3), U(4).fiftys[1].count.vector);
        Assert.Equal(0.61f, Z(Ube + "[4].Fifties[1].Elements[1]"), 3);
        Assert.True(On("UbeInspector.FrontOneItems[6]") && On("UbeInspector.FrontOneItems[8]") && On("UbeInspector.FrontOneItems[3]"));

        Run("UbeController.FrontType [4,1,0]");
        Assert.False(On(Ube + "[4].Fifties[1]"));
        Run("UbeController.LowerPositionFrontZeros 0");
        Run("UbeController.FrontType [2,0,3]");
        Assert.True(On(Ube + "[2].Classic.Front"));
        Assert.False(On(Ube + "[2].Classic.Side"));
        // glazing behind the posts over the 7000 front: 7 to 10 fields, the 4 of the data laid out as 7 of 1000 mm
        Assert.Equal(new Vector3Int(7, 10, 4), U(2).classics[0].count.vector);
        Assert.Equal(2f, Z(Ube + "[2].Classic.FrontDividers.Centers[1]"), 3);
        Assert.True(On(Ube + "[2].Classic.FrontDividers.Centers[5]") && !On(Ube + "[2].Classic.FrontDividers.Centers[6]"));
    }

    [Fact]
    public void W17PanelCountIsClampedAndMeetingPanelsKeepAnEvenCount()
    {
        Roof();
        Run("UbeController.ClassicType [0,0,3]");
        Run("UbeController.LowerType [0,0,1]");
        Run("UbeController.WSevenTeenCount [0,0,\"9\"]");
        Assert.Equal(4, U(0).sevenTeens[0].count.vector.z);
        Assert.True(On("UbeInspector.LeftItems[3].Alert"));
        Run("UbeController.WSevenTeenCount [0,0,\"3\"]");
        Run("UbeController.UseStulp [0,0,true]");
        Assert.Equal(4, U(0).sevenTeens[0].count.vector.z);
        Run("UbeController.WSevenTeenCount [0,0,\"3\"]");
        Assert.Equal(4, U(0).sevenTeens[0].count.vector.z);
        Assert.True(U(0).sevenTeens[0].useStulp.selected);
        // two rails for four panels meeting in the middle, the handles on the meeting panels
        Assert.True(On(Ube + "[0].Seventeens[0].Rails[1]") && !On(Ube + "[0].Seventeens[0].Rails[2]"));
        Assert.True(On(Ube + "[0].Seventeens[0].wstGlasses[1].Handle") && On(Ube + "[0].Seventeens[0].wstGlasses[2].Handle"));
        Assert.False(On(Ube + "[0].Seventeens[0].wstGlasses[0].Handle"));
    }

    [Fact]
    public void W50ElementsAreSetOneByOneInThePillarInspector()
    {
        Roof();
        Run("UbeController.FrontType [4,1,2]");
        Run("UbeController.WFiftyCount [4,1,\"1\"]");
        Assert.Equal(2, U(4).fiftys[1].count.vector.z);
        Assert.True(On("UbeInspector.FrontOneItems[6].Alert"));
        Run("UbeController.WFiftyCount [4,1,\"3\"]");
        Run("UbeController.WFiftySettings 4 1");
        Assert.True(On("PillarInspector.PillarUI"));
        Assert.Equal("GE<size=36> 1 </size>of<size=36> 3</size>", Show<string>("PillarInspector.CycleText.text"));
        Assert.True(On(Ube + "[4].Fifties[1].Elements[0].HighlightUI") && On(Ube + "[4].Fifties[1].Elements[2].ClickTarget"));
        Run("PillarInspector.Last");
        Assert.Equal(new[] { 4, 1, 2 }, Show<int[]>("PillarInspector.actualIndices"));
        Run("PillarInspector.Next");
        Run("PillarInspector.Next");
        Assert.True(On(Ube + "[4].Fifties[1].Elements[1].HighlightUI") && !On(Ube + "[4].Fifties[1].Elements[0].HighlightUI"));

        Run("UbeController.WFiftyElementType [4,1,1,2]");
        Run("UbeController.WFiftyElementHeight [4,1,1,\"5000\"]");
        // a window: its sill at most 1000 below the second front's 2081
        Assert.Equal(new Vector3Int(0, 1081, 1081), U(4).fiftys[1].elements[1].height.vector);
        Assert.True(On(Ube + "[4].Fifties[1].Elements[1].FiftyTypes[1]") && !On(Ube + "[4].Fifties[1].Elements[1].FiftyTypes[0]"));
        Assert.Equal(1.081f, Show<Transform>(Ube + "[4].Fifties[1].Elements[1].WindowFrame").localPosition.y, 3);
        Run("PillarInspector.BuildUI");
        Assert.True(On("PillarInspector.UbeItems[3]") && !On("PillarInspector.UbeItems[2]"));
        Run("UbeController.WFiftyElementAutoWidth [4,1,1,false]");
        Run("UbeController.WFiftyElementWidth [4,1,1,\"900\"]");
        Assert.False(U(4).fiftys[1].elements[1].autoWidth);
        Assert.Equal(610, U(4).fiftys[1].elements[1].width.vector.z);
        Run("UbeController.WFiftyElementType [4,1,1,0]");
        Assert.False(On(Ube + "[4].Fifties[1].Elements[1].Frame"));

        Click(Ube + "[4].Fifties[1].Elements[2].ClickTarget");
        Assert.Equal(new[] { 4, 1, 2 }, Show<int[]>("PillarInspector.actualIndices"));
        Assert.Equal("GE<size=36> 3 </size>of<size=36> 3</size>", Show<string>("PillarInspector.CycleText.text"));
        Run("PillarInspector.Close");
        Assert.False(On("PillarInspector.PillarUI") || On(Ube + "[4].Fifties[1].Elements[2].HighlightUI"));
        Assert.True(On("PillarInspector.TopMenus[0]"));
    }

    [Fact]
    public void FrontHeightAboveTheW17LimitRemovesW17Infills()
    {
        Roof("Pure", 0);
        Run("UbeController.LowerType [1,0,1]");
        Run("UbeController.FrontType [2,0,1]");
        Assert.True(On(Ube + "[2].Seventeens[0]"));
        Run("TerrazzaController.Height \"2900\"");
        Assert.Equal(0, U(1).lowerType);
        Assert.All(U(2).frontTypes, t => Assert.Equal(0, t));
        Assert.False(On(Ube + "[1].Seventeens[0]") || On(Ube + "[2].Seventeens[0]"));
        // asked again above 2800 a W17 infill is refused, W50 is taken
        Run("UbeController.LowerType [1,0,1]");
        Run("UbeController.FrontType [2,0,1]");
        Assert.Equal((0, 0), (U(1).lowerType, U(2).frontTypes[0]));
        Run("UbeController.LowerType [1,0,2]");
        Assert.Equal(2, U(1).lowerType);
    }

    [Fact]
    public void PillarInspectorWalksAllPillarsAndAClickSelectsOne()
    {
        Roof();
        Run("TerrazzaController.EnablePillarSettings");
        Assert.True(On("PillarInspector.PillarUI") && !On("PillarInspector.TopMenus[0]"));
        Assert.Equal("Pillar<size=36> 1 </size>of<size=36> 5</size>", Show<string>("PillarInspector.CycleText.text"));
        const string Pillars = "TerrazzaController.actualTerrazzas.PillarSystems";
        Assert.True(On(Pillars + "[0].PillarSetters[0].HighlightUI") && On(Pillars + "[1].PillarSetters[2].ClickTarget"));
        Assert.True(On("PillarInspector.PillarItems[1]") && On("PillarInspector.PillarItems[3]"));
        Assert.False(On("PillarInspector.PillarItems[2]") || On("PillarInspector.UbeItems[0]"));
        Run("PillarInspector.Next");
        Run("PillarInspector.Next");
        Assert.Equal(new[] { 1, 0 }, Show<int[]>("PillarInspector.actualIndices"));
        Assert.True(On(Pillars + "[1].PillarSetters[0].HighlightUI") && !On(Pillars + "[0].PillarSetters[0].HighlightUI"));
        Run("PillarInspector.Last");
        Run("PillarInspector.Last");
        Run("PillarInspector.Last");
        Assert.Equal(new[] { 1, 2 }, Show<int[]>("PillarInspector.actualIndices"));

        Click(Pillars + "[0].PillarSetters[1].ClickTarget");
        Assert.Equal(new[] { 0, 1 }, Show<int[]>("PillarInspector.actualIndices"));
        Assert.Equal("Pillar<size=36> 2 </size>of<size=36> 5</size>", Show<string>("PillarInspector.CycleText.text"));
        Assert.True(On(Pillars + "[0].PillarSetters[1].HighlightUI"));
        Run("PillarInspector.Close");
        Assert.False(On("PillarInspector.PillarUI") || On(Pillars + "[0].PillarSetters[1].HighlightUI") || On(Pillars + "[0].PillarSetters[1].ClickTarget"));
    }

    [Fact]
    public void VerticalsShowTheirGuideAndCassetteAndPreviewTheDrop()
    {
        Roof("Pure", 0);
        Run("TerrazzaController.SelectVertical [0,true]");
        Assert.True(T.shadowing.verticals[0].selected && T.specials[0].selected);
        Assert.True(On(Vs + "twoLeft.Main") && On(Vs + "twoLeft.BoxLarge") && On("ShadowingInspector.VerticalItems[7]"));
        Run("TerrazzaController.VerticalsType 2");
        Run("TerrazzaController.VerticalsForm 1");
        Assert.Equal((2, 1), (T.shadowing.verticals[1].type, T.shadowing.verticals[2].form));
        Assert.True(On(Vs + "twoLeft.BoxSmall") && On(Vs + "twoLeft.VerticalObjects[2].formObjects[1].objects[0]"));
        Assert.False(On(Vs + "twoLeft.VerticalObjects[0].mainObjects[0]") || On(Vs + "twoLeft.VerticalObjects[2].formObjects[0].objects[0]"));
        Run("ShadowingController.VerticalsInOut [0,700.0]");
        Assert.Equal(0.7f, Show<Transform>(Vs + "twoLeft.Extenders[0].Scalers[1]").localScale.y, 3);
        Run("ShadowingController.ResetVerticals");
        Assert.Equal(0.95f, Show<Transform>(Vs + "twoLeft.Extenders[0].Scalers[1]").localScale.y, 3);

        // the plus variant: zips in square cassettes, and the left + front combination on the roof
        Run("TerrazzaController.SelectVertical [2,true]");
        Run("TerrazzaController.VertiPlus true");
        Assert.Equal((0, 0, true), (T.shadowing.verticals[2].type, T.shadowing.verticals[2].form, T.shadowing.verticals[1].plus.selected));
        Assert.True(On(Vs + "twoLeft.VertiPlusObjects[0]") && On(Vs + "VertiPlusSetter[0].Combinations[4].objects[0]"));
        Assert.False(On(Vs + "VertiPlusSetter[0].Standards[0]") || On(Vs + "VertiPlusSetter[0].Combinations[0].objects[0]"));
        Run("TerrazzaController.VertiPlus false");
        Assert.True(On(Vs + "VertiPlusSetter[0].Standards[0]"));
        Run("TerrazzaController.SelectVertical [0,false]");
        Assert.False(On(Vs + "twoLeft.Main") || On("ShadowingInspector.VerticalItems[7]"));
    }

    [Fact]
    public void TopAndSubShadesExtendClampDropAndLight()
    {
        Roof();
        const string Sys = "TerrazzaController.actualTerrazzas.Systems";
        Run("ShadowingController.SelectTopper [0,true]");
        Assert.True(On(Sys + "[0].Toppers[0].ShadowObjects[0]") && On("ShadowingInspector.TopItems[2]"));
        Assert.False(On(Sys + "[1].Toppers[0].ShadowObjects[0]") || On("ShadowingInspector.TopItems[4]"));
        Run("ShadowingController.TopsExtend [0,\"5000\"]");
        Assert.Equal(1000, T.shadowing.tops[0].extend.vector.z);
        Assert.True(On("ShadowingInspector.TopItems[1].Alert"));
        Assert.Equal(5031, T.shadowing.tops[0].inOut.vector.y);
        // the drop runs from 175 at 0 to the whole shade: 1500 of 5031 lets down 1623
        Run("ShadowingController.TopsInOut [0,1500.0]");
        Assert.Equal(1.623f, Show<Transform>(Sys + "[0].Toppers[0].RoofExtender.Scalers[1]").localScale.y, 3);

        Run("ShadowingController.SelectSubber [1,true]");
        Assert.True(On(Sys + "[1].Subbers[0].ShadowObjects[0]") && On("ShadowingInspector.SubItems[5]"));
        Assert.False(On("ShadowingInspector.SubItems[6]"));
        Run("ShadowingController.SelectLed [1,true]");
        Assert.True(On(Sys + "[1].Subbers[0].LedDistributor.AddOnObjects[0]") && On("ShadowingInspector.SubItems[6]"));
        const string Led = Sys + "[1].Subbers[0].LedDistributor.AddOnSwitchers[0]";
        Assert.Equal("OffMaterial", Show<Renderer>(Led + ".AddOnRenderer").sharedMaterial.name);
        Run("ShadowingController.SwitchLed [1,true]");
        Assert.Equal("OnMaterial", Show<Renderer>(Led + ".AddOnRenderer").sharedMaterial.name);
        Run("ShadowingController.SubsInOut [1,5000.0]");
        Assert.Equal(T.shadowing.subs[1].inOut.vector.y, T.shadowing.subs[1].inOut.vector.z);
        Run("ShadowingController.SubsInOut [1,1000.0]");
        Assert.Equal(1f, Show<Transform>(Sys + "[1].Subbers[0].RoofExtender.Scalers[1]").localScale.y, 3);
    }

    [Fact]
    public void PergolaCombinationButtonsPickTheSideScreensAndTheRoofRollsOut()
    {
        Start();
        Run("ProjectController.CreateNew");
        Run("AwningsController.AwningsStart 1");
        Run("TerrazzaController.SelectProduct 0");
        var parent = Show<RectTransform>("ShadowingController.PlazaVivaParent");
        Assert.Equal(9, parent.childCount);
        Assert.Equal(500f, parent.sizeDelta.y);
        Run("ShadowingController.ShowCombiMenu");
        Assert.True(On("ShadowingController.PlazaVivaMenu"));
        parent.GetChild(3).GetComponent<VolantButton>().Select.onClick.Invoke();
        Program.Settle();
        Assert.False(On("ShadowingController.PlazaVivaMenu") || T.addOns.volant.available);
        Assert.Equal(3, T.shadowing.pvCombi.combi);
        const string Pv = "TerrazzaController.actualTerrazzas.PVSystems";
        Assert.True(On(Pv + "[3].objects[0]") && !On(Pv + "[0].objects[0]"));
        Assert.True(On("ShadowingInspector.PlazaVivaItems[3]") && On("ShadowingInspector.PlazaVivaItems[4]") && !On("ShadowingInspector.PlazaVivaItems[5]"));
        Run("TerrazzaController.VerticalsFormPV 0");
        Assert.Equal(0, T.shadowing.pvCombi.form);
        Assert.True(On(Vs + "twoLeft.VerticalObjects[0].formObjects[0].objects[0]") && !On(Vs + "twoLeft.VerticalObjects[0].formObjects[1].objects[0]"));
        Run("ShadowingController.RoofsInOut [0,2000.0]");
        Assert.Equal(2000, T.shadowing.roof.inOuts[0].vector.z);
        parent.GetChild(0).GetComponent<VolantButton>().Select.onClick.Invoke();
        Program.Settle();
        Assert.True(T.addOns.volant.available);
        Assert.False(On("ShadowingInspector.PlazaVivaItems[1]"));
    }

    [Fact]
    public void SecondFrontBehindThePostsIsLaidOutInMetres()
    {
        Roof();
        Run("UbeController.LowerPositionFrontOnes 0");
        Run("UbeController.FrontType [4,0,2]");
        // the 7000 front: 7 to 10 elements of 1000 mm
        Assert.Equal(new Vector3Int(7, 10, 7), U(4).fiftys[0].count.vector);
        Assert.Equal(1f, Z(Ube + "[4].Fifties[0].Elements[1]"), 3);
        Assert.True(On(Ube + "[4].Fifties[0].Elements[6]") && !On(Ube + "[4].Fifties[0].Elements[7]"));
        Run("UbeController.FrontType [4,0,1]");
        Assert.True(On(Ube + "[4].Seventeens[0]"));
        Assert.Equal(new Vector3Int(6, 7, 6), U(4).sevenTeens[0].count.vector);
    }
}
