/*
 * Drives the app end to end through typed commands, each run by AppTest.Run, and checks the result
 * in two places: the awning model held by ProjectController.Instance.actualProject.awning, and the
 * inspector rows and scene objects read through Show paths and the On, Basic and Alert helpers.
 * Most tests first call Awning, which starts the app, creates a project, opens a catalogue and
 * picks one product by index. The two tests that save then quit and start again on the same data
 * folder. The new run finds the written project and opens it through SelectProject and
 * StartConfiguration.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AwningTests : AppTest
{
    // a new project with the awning catalogue open and product i chosen, as the UI would
    void Awning(int index)
    {
        // Each command goes through Run, which fails the test at the first handler error, so a
        // broken step shows up here rather than in a later assertion.
        Start();
        Run("Intro.SelectVersion 0");
        Run("ProjectController.CreateNew");
        Run("AwningsController.AwningsStart 0");
        Run("AwningsController.SelectProduct " + index);
    }

    /// <summary>
    /// This is read anew on each use, so after a restart or an undo it gives the awning of whatever
    /// project is current at that moment.
    /// </summary>
    static Awning Aw => ProjectController.Instance.actualProject.awning;
    /// <summary>
    /// A path may name a GameObject or a Component, and for a component the check moves to its
    /// GameObject. activeSelf is the object's own flag, so a child of a hidden parent can still
    /// count as on.
    /// </summary>
    static bool On(string path) => (Show<object>(path) as GameObject ?? Show<Component>(path).gameObject).activeSelf;
    /// <summary>
    /// Rows used below: 0 is the type dropdown, 1 the width, 4 the height and 6 the angle, as the
    /// commands that change them show.
    /// </summary>
    static string Basic(int row) => Show<string>("AwningInspector.BasicItems[" + row + "].MainInput.text");
    /// <summary>
    /// True when the row's alert marker is active, which the tests expect whenever an entered value
    /// was changed to fit the product.
    /// </summary>
    static bool Alert(int row) => On("AwningInspector.BasicItems[" + row + "].Alert");

    [Fact]
    public void CatalogueListsTheSevenAwningsOrThePergola()
    {
        Start();
        Run("Intro.SelectVersion 0");
        Run("ProjectController.CreateNew");
        Run("AwningsController.AwningsStart 0");
        // One group holds all the products of the chosen catalogue: seven for catalogue 0, and a
        // single one for catalogue 1.
        var groups = Show<RectTransform>("AwningsController.GroupParent");
        Assert.Equal(1, groups.childCount);
        var products = groups.GetChild(0).GetComponent<UIGroup>().ProductParent.GetComponentsInChildren<UIProduct>();
        Assert.Equal(new[] { "1", "2", "3", "4", "5", "6", "7" }, products.Select(p => p.Index.text));
        Assert.Equal("Opal Design II / LED", products[0].Name.text);
        Assert.Equal("Topas", products[6].Name.text);
        // The fabric and back materials already carry textures before any product is chosen.
        Assert.Equal("3-831_4", Show<Texture>("ProjectController.FabricMaterials[0].mainTexture").name);
        Assert.Equal("86-2044_4", Show<Texture>("ProjectController.PlusBackMaterials[0].mainTexture").name);

        // Switching catalogue rebuilds the list: the group count stays at one and the earlier
        // products are gone.
        Run("AwningsController.AwningsStart 1");
        Assert.Equal(1, groups.childCount);
        products = groups.GetChild(0).GetComponent<UIGroup>().ProductParent.GetComponentsInChildren<UIProduct>();
        Assert.Equal("Plaza Viva / VertiTex II", Assert.Single(products).Name.text);
    }

    [Fact]
    public void ChoosingAnAwningSetsItUpAndFillsTheInspector()
    {
        Awning(0);
        // Choosing a product hides the product list.
        Assert.False(On("AwningsController.ProductsUI"));
        Assert.False(ProjectController.Instance.isTerrazza);
        Assert.Equal("Opal Design II / LED", Aw.name);
        Assert.Equal("AwningPrefabs[0](Clone)", Show<Transform>("AwningsController.awningsModel").name);
        // Depth is the 3 m default projection tilted by 83 degrees: 3 × sin 83° ≈ 2.978, which
        // matches the 2978 expected in row 3 below.
        Assert.Equal(3f * Mathf.Sin(83 * Mathf.Deg2Rad), Aw.depth, 4);
        Assert.Equal(("5500", "3000", "2978", "2400", "7"), (Basic(1), Basic(2), Basic(3), Basic(4), Basic(6)));
        // For product 0 the type row stays hidden; product 3 in a later test shows it.
        Assert.False(On("AwningInspector.BasicItems[0]"));
        // Width parts scale along z with the width in metres, so 5500 mm gives 5.5.
        Assert.Equal(5.5f, Show<Transform>("Awnings.ScaleWithParts[0]").localScale.z, 3);
        Assert.Equal(143 / 255f, Show<Color>("ProjectController.MetalMaterial.color").r, 4);
        Assert.Equal(21, Show<Transform>("Awnings.LedControllerScript.LedParent").childCount); // 12000 / 600 + 1 lights
        Assert.Equal("86-2044_4", Show<Texture>("ProjectController.PlusFrontMaterials[0].mainTexture").name);
    }

    [Fact]
    public void WidthAboveTheMaximumOrNotANumberIsClampedWithAnAlertOnTheWidthRow()
    {
        Awning(0);
        Run("AwningsController.Width 20000");
        // 20000 is cut to the 12000 mm maximum and the row text is rewritten to match; only the
        // width row alerts.
        Assert.Equal(12000, Aw.width.z);
        Assert.Equal("12000", Basic(1));
        Assert.True(Alert(1));
        Assert.False(Alert(0));
        Assert.False(Alert(2));

        Run("AwningsController.Width abc"); // read as 0: the minimum, and the Opal's projection follows its width
        Assert.Equal((2000, 1500), (Aw.width.z, Aw.ext.z));
        // The projection was moved along with the width, and its row alerts too.
        Assert.True(Alert(1));
        Assert.True(Alert(2));
    }

    [Fact]
    public void ProjectionRoundsUpAndKeepsTheWidthWithinTheProductsRules()
    {
        Awning(0);
        // 2345 is raised to 2400, the width drops from 5500 to the 3000 allowed at that
        // projection, and the retraction follows the new projection.
        Run("AwningsController.Extend 2345");
        Assert.Equal((2400, 3000), (Aw.ext.z, Aw.width.z)); // the Opal at 2400 mm is 2510..3000 mm wide
        Assert.Equal(2400, Aw.inOut);
        Assert.True(Alert(1));
        // 2500 is accepted as entered, so the height row shows no alert.
        Run("AwningsController.Height 2500");
        Assert.False(Alert(4));
        // 50 is lowered to 40 with an alert on the angle row, and the height entered before stays
        // at 2500.
        Run("AwningsController.Angle 50");
        Assert.Equal((2500, 40), (Aw.height.z, Aw.angle.z));
        Assert.True(Alert(6));
        // Quitting here lets Awning start a second app on the same data folder within one test.
        Program.Quit();

        Awning(1); // Kubata: above 3000 mm of projection at most 6500 mm wide
        // At its default projection 7000 fits this product, so the width row has no alert yet.
        Run("AwningsController.Width 7000");
        Assert.False(Alert(1));
        // A projection above 3000 mm lowers the width limit to 6500, so the earlier 7000 is cut
        // and the width row alerts, not the type row.
        Run("AwningsController.Extend 3500");
        Assert.Equal((3500, 6500), (Aw.ext.z, Aw.width.z));
        Assert.True(Alert(1));
        Assert.False(Alert(0));
    }

    [Fact]
    public void IKVariantSwitchesPartsAndResetsTheSizes()
    {
        Awning(3);
        Assert.True(On("AwningInspector.BasicItems[0]"));
        Assert.Equal("Typ I", Show<string>("AwningInspector.BasicItems[0].MainDropdown.captionText.text"));
        Assert.True(On("Awnings.Variants[0].Parts[0]"));
        Run("AwningsController.Width 9000");
        // Switching to type K puts width and projection back to 5500 and 3000, dropping the 9000
        // entered before, and swaps which variant's parts are active.
        Run("AwningsController.SwitchIKN 1");
        Assert.Equal((1, 5500, 3000), (Aw.type, Aw.width.z, Aw.ext.z));
        Assert.False(On("Awnings.Variants[0].Parts[0]"));
        Assert.True(On("Awnings.Variants[1].Parts[0]"));
        Assert.Equal("Typ K", Show<string>("AwningInspector.BasicItems[0].MainDropdown.captionText.text"));

        // a saved type K reopens as it was, with nothing to undo
        Run("AwningsController.Width 9000");
        // Width is set to 9000 again after the switch, so the reload below shows a type K value
        // that was saved.
        Run("ProjectController.SaveActualProject false");
        Program.Quit();
        Start();
        Run("ProjectController.SelectProject 0");
        Run("ProjectController.StartConfiguration");
        // Loading a saved project leaves the undo list empty.
        Assert.Equal((1, 9000, 0), (Aw.type, Aw.width.z, Show<System.Collections.Generic.List<Project>>("ProjectController.UndoList").Count));
        Assert.True(On("Awnings.Variants[1].Parts[0]"));
    }

    [Fact]
    public void RetractionPreviewScalesTheDepthParts()
    {
        Awning(0);
        Run("AwningsController.InOut 1500");
        Assert.Equal(1500, Aw.inOut);
        // Depth parts scale along x with the retraction in metres, so 1500 mm gives 1.5.
        Assert.Equal(1.5f, Show<Transform>("Awnings.ScaleDepthParts[0]").localScale.x, 3);
        Assert.Equal(0.74f, Show<Transform>("Awnings.FabricRoll").localScale.x, 2); // the roll at 1.5 of 4 m: 1 - 1.5 / 4 * 0.7
        // The first dimension label is hidden, and the appearance slider shows the same 1500.
        Assert.False(Show<bool>("AwningsController.AwningDimensions[0].DimensionText.enabled"));
        Assert.Equal(1500f, Show<float>("AwningInspector.AppearanceItems[0].MainSlider.value"));
    }

    [Fact]
    public void LedBarsAndLightsFollowTheirToggles()
    {
        Awning(0);
        // The LED light row stays hidden until a LED bar is shown.
        Assert.False(On("AwningInspector.AppearanceItems[4]"));
        // The bracketed argument passes an index and a flag: here, show bar 0.
        Run("LedController.Show [0,true]");
        Assert.True(Aw.led.selected);
        Assert.True(On("Awnings.LedControllerScript.LedBars[0]"));
        Assert.True(On("AwningInspector.AppearanceItems[4]"));
        // The first light is taken before switching, so the checks compare its renderer's material
        // with its own on and off materials by reference.
        var led = Show<Transform>("Awnings.LedControllerScript.LedParent").GetChild(0).GetComponent<AddOnSwitcher>();
        Run("LedController.Switch [0,true]");
        Assert.True(Aw.led.isOn);
        Assert.Same(led.OnMaterial, led.AddOnRenderer.sharedMaterial);
        Run("LedController.Switch [0,false]");
        Assert.Same(led.OffMaterial, led.AddOnRenderer.sharedMaterial);
        Run("LedController.Show [0,false]");
        Assert.False(On("Awnings.LedControllerScript.LedBars[0]"));
    }

    [Fact]
    public void RoofShowsItsParts()
    {
        // Product 6 offers a roof row, but its roof parts stay hidden until the roof is chosen.
        Awning(6);
        Assert.True(On("AwningInspector.AppearanceItems[5]"));
        Assert.False(On("Awnings.RoofParts[0]"));
        Run("AwningsController.SelectRoof true");
        Assert.True(Aw.roof.selected);
        Assert.True(On("Awnings.RoofParts[0]"));
    }

    [Fact]
    public void ValanceMenuOffersTheAllowedTypesAndThePlusDropIsCapped()
    {
        Awning(0);
        Run("VolantController.ShowMenu");
        Assert.True(On("VolantController.VolantMenu"));
        var buttons = Show<GameObject[]>("VolantController.volantButtons");
        // Of the six valance types, only 0 and 5 are offered for this product.
        Assert.Equal(new[] { true, false, false, false, false, true }, buttons.Select(b => b.activeSelf));
        // Choosing type 5 closes the menu, shows the plus drop and switches on variant 1's parts.
        Run("VolantController.Select 5");
        Assert.Equal(5, Aw.volant.type);
        Assert.False(On("VolantController.VolantMenu"));
        Assert.True(Show<Transform>("VolantController.PlusSetters[0].VolantPlus").gameObject.activeSelf);
        Assert.True(On("Awnings.Variants[1].Parts[0]"));
        // The valance mask material now uses the same texture object as alpha mask 5.
        var mask = ProjectController.Instance.VolantMaskMaterials[0].GetTexture("_OpacityTex");
        Assert.Same(Show<Texture>("VolantController.AlphaMasks[5]"), mask);
        Assert.Equal("1m", Show<string>("AwningInspector.AppearanceItems[8].MainDropdown.captionText.text"));
        // Drop 2 sets the drop to 2100 mm, and a larger entry is cut back to it.
        Run("VolantController.SwitchExtend 2");
        Assert.Equal((2, 2100), (Aw.volant.ext, Aw.volant.inOut));
        Run("VolantController.IndexInOut [0,3000.0]");
        Assert.Equal(2100, Aw.volant.inOut);
        // 1234.5 becomes 1234, so the fraction is dropped rather than rounded, and the plus drop
        // scales to 1.234 along y.
        Run("VolantController.IndexInOut [0,1234.5]");
        Assert.Equal(1234, Aw.volant.inOut);
        Assert.Equal(1.234f, Show<Transform>("VolantController.PlusSetters[0].VolantPlus").localScale.y, 3);
    }

    [Fact]
    public void HeatingShowsTheHeaterAndSpreadsAtMostFive()
    {
        Awning(0);
        Assert.False(On("AwningInspector.AppearanceItems[11]"));
        // Heating type 2 shows the second heater model of the first set instead of the first, and
        // it also shows the back heaters.
        Run("AwningsController.SelectHeating 2");
        Assert.Equal(2, Aw.heating.type);
        Assert.False(On("Awnings.Heatings[0].Heatings[0]"));
        Assert.True(On("Awnings.Heatings[0].Heatings[1]"));
        Assert.True(On("Awnings.HeatingsBack.AddOnObjects[0]"));
        // Nine heaters are cut to five, with an alert on the heating row.
        Run("AwningsController.HeatingCount 9");
        Assert.Equal(5, Aw.heating.backCounts[0].vector.z);
        Assert.True(On("AwningInspector.AppearanceItems[11].Alert"));
        var centers = Show<Transform[]>("Awnings.HeatingsBack.Centers");
        Assert.All(centers, c => Assert.True(c.gameObject.activeSelf));
        // With five heaters the 5500 mm width is split into six gaps; the expected value uses
        // integer division, 5500 / 6 = 916, times 2 = 1832, so 1.832 for the second centre.
        Assert.Equal(5500 / 6 * 2 / 1000f, centers[1].localPosition.z, 3);
        Run("AwningsController.HeatingCount 2");
        // With two heaters the third centre is hidden and the first sits a third along: 5500 / 3 =
        // 1833, so 1.833.
        Assert.False(centers[2].gameObject.activeSelf);
        Assert.Equal(5500 / 3 / 1000f, centers[0].localPosition.z, 3);
    }

    [Fact]
    public void ColourButtonSetsTheFrameColour()
    {
        Awning(0);
        Run("ColorFabricController.CreateColorMenu 0");
        Assert.True(On("ColorFabricController.ColorUI"));
        var groups = Show<RectTransform>("ColorFabricController.ColorGroupParent");
        Assert.Equal(new[] { "standardColors", "structureColors", "specialColors" }, Enumerable.Range(0, groups.childCount).Select(i => groups.GetChild(i).name));
        // Invoking the sixth colour button's onClick acts as a click: it sets RAL 7039, recolours
        // the frame, closes the menu and updates appearance row 1.
        Run("Searcher.ColorList[5].button.ColorFabricButton.Select.onClick.Invoke");
        Assert.Equal("RAL 7039", Aw.color.name);
        Assert.Equal(108 / 255f, Show<Color>("ProjectController.MetalMaterial.color").r, 4);
        Assert.False(On("ColorFabricController.ColorUI"));
        Assert.Equal("RAL 7039", Show<string>("AwningInspector.AppearanceItems[1].ContentText.text"));
    }

    [Fact]
    public void FabricMenusOfferTheProductsGroupsAndSetTexturesAndTiling()
    {
        Awning(0);
        // Only two fabric groups are shown for the awning fabric.
        Run("ColorFabricController.CreateFabricsMenu 0 -1");
        var groups = Show<GameObject[]>("ColorFabricController.FabricObjects");
        Assert.Equal(new[] { "modern_basics_blue", "my_collections" }, groups.Where(g => g.activeSelf).Select(g => g.name));
        // The fifth fabric sets 3-847 with tiling 4 and puts its texture on the fabric material.
        Run("Searcher.FabricList[4].button.ColorFabricButton.Select.onClick.Invoke");
        Assert.Equal(("3-847", 4), (Aw.fabric, Aw.tiling));
        Assert.Equal("3-847_4", Show<Texture>("ProjectController.FabricMaterials[0].mainTexture").name);
        Assert.False(On("ColorFabricController.FabricUI"));

        Run("VolantController.Select 5");
        // With valance type 5 chosen, menu 1 offers five groups for the valance fabric.
        Run("ColorFabricController.CreateFabricsMenu 1 -1");
        Assert.Equal(new[] { "my_collections", "glasfaserscreen", "perluca", "starscreen", "soltis" }, groups.Where(g => g.activeSelf).Select(g => g.name));
        Run("Searcher.FabricList[5].button.ColorFabricButton.Select.onClick.Invoke");
        Assert.Equal(("3-880", 24), (Aw.volant.fabric, Aw.volant.tiling));
        Assert.Equal("3-880_4", Show<Texture>("ProjectController.PlusFrontMaterials[0].mainTexture").name);
        // The valance choice leaves the awning fabric unchanged.
        Assert.Equal("3-847", Aw.fabric);
        var plus = Show<Renderer>("VolantController.PlusSetters[0].PlusRenderers[0]").sharedMaterial.GetTextureScale("_MainTex");
        // The plus texture scale follows the valance tiling: 100 / 24 ≈ 4.167 along x.
        Assert.Equal(100f / 24, plus.x, 3);
    }

    [Fact]
    public void SearchShowsOnlyMatchingColoursAndFabrics()
    {
        Awning(0);
        Run("ColorFabricController.CreateColorMenu 0");
        // The search ignores case, so "RAL 90" finds the four labels that start with "ral 90".
        Run("Searcher.SearchColor \"RAL 90\"");
        var colors = Show<System.Collections.Generic.List<Searchable>>("Searcher.ColorList");
        Assert.Equal(new[] { "ral 9016", "ral 9006", "ral 9005", "ral 9001" }, colors.Where(c => c.button.activeSelf).Select(c => c.label.Substring(0, 8)));
        // The expected content height is 3 × (180 + 90 + 40) = 930; with no match every group
        // hides and the height drops to 0.
        Assert.Equal(3 * (180 + 90 + 40), Show<RectTransform>("Searcher.ColorContent").sizeDelta.y);
        Run("Searcher.SearchColor xyz");
        Assert.All(colors, c => Assert.False(c.group.activeSelf));
        Assert.Equal(0, Show<RectTransform>("Searcher.ColorContent").sizeDelta.y);

        Run("ColorFabricController.CreateFabricsMenu 0 -1");
        Run("Searcher.SearchFabric A1-1"); // a leading a or p is dropped
        var fabrics = Show<System.Collections.Generic.List<Searchable>>("Searcher.FabricList");
        Assert.Equal(new[] { "1-102", "1-115", "1-130" }, fabrics.Where(f => f.button.activeSelf).Select(f => f.label));
        // Three labels match here, and the expected content height is 180 × 2 + 390 + 40 = 790.
        Assert.Equal(180 * 2 + 390 + 40, Show<RectTransform>("Searcher.FabricContent").sizeDelta.y);
    }

    [Fact]
    public void SavedAwningReopensWithItsValuesAndEditsUndo()
    {
        // Width 6000 with LED bar 0 shown is saved, then read back in a new run.
        Awning(1);
        Run("AwningsController.Width 6000");
        Run("LedController.Show [0,true]");
        Run("ProjectController.SaveActualProject false");
        Program.Quit();

        Start();
        Run("ProjectController.SelectProject 0");
        Run("ProjectController.StartConfiguration");
        Assert.Equal(("Kubata / LED", "6000"), (Aw.name, Basic(1)));
        Assert.True(On("Awnings.LedControllerScript.LedBars[0]"));
        Run("AwningsController.Width 6500");
        // Undo after the reload brings both the model and the width row back to the saved 6000.
        Run("ProjectController.Undo");
        Assert.Equal(6000, Aw.width.z);
        Assert.Equal("6000", Basic(1));
    }
}
