/*
 * Drives the home surroundings, the colour menu, the picture composer and the file-dialog samples
 * with Run commands, and reads the results back with Show. Product starts the app, chooses version
 * 0, creates a project and opens product 0, an awning or a patio roof. Dialog puts the answer on
 * Console.In so that a file-dialog command reads the path from there, and restores the old reader
 * afterwards. Image writes the image file that answers a dialog. Mouse, Click, Turn and Drag
 * replay pointer input as input commands separated by frames. Home reads the project's myHome on
 * every access, so after a reload it shows the reloaded data.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MyHomeTests : AppTest
{
    static MyHome Home => ProjectController.Instance.actualProject.myHome;

    /// <summary>
    /// An awning goes through AwningsController and a patio roof through TerrazzaController; both
    /// pick product 0.
    /// </summary>
    void Product(bool patioRoof = false)
    {
        Start();
        Run("Intro.SelectVersion 0");
        Run("ProjectController.CreateNew");
        Run(patioRoof ? "TerrazzaController.TerrazzasStart Terrazzas" : "AwningsController.AwningsStart 0");
        Run((patioRoof ? "TerrazzaController" : "AwningsController") + ".SelectProduct 0");
    }

    // a command that opens a file dialog, answered on the console as the stand-in asks
    void Dialog(string command, string answer)
    {
        var input = Console.In;
        Console.SetIn(new StringReader(answer + "\n"));
        // The old reader is restored in finally, so a command that throws does not leave later
        // reads on the answer text.
        try { Run(command); }
        finally { Console.SetIn(input); }
    }

    /// <summary>
    /// Writes a new w×h texture into the data folder, as PNG when the name ends in .png and as JPG
    /// at quality 90 otherwise. Returns the full path so it can be used as a dialog answer.
    /// </summary>
    string Image(string name, int w, int h)
    {
        var tex = new Texture2D(w, h);
        var path = Path.Combine(data, name);
        File.WriteAllBytes(path, name.EndsWith(".png") ? tex.EncodeToPNG() : tex.EncodeToJPG(90));
        return path;
    }

    void Mouse(Vector3 world)
    {
        var p = Show<Camera>("ClickObject.Eye").WorldToScreenPoint(world);
        // The invariant formatting keeps a dot as the decimal separator, so the command parses the
        // same in every locale.
        Run(FormattableString.Invariant($"input mouse {p.x} {p.y}"));
    }

    void Click(Vector3 world)
    {
        Mouse(world);
        Run("input down 0");
        Run("frames 1");
        Run("input up 0");
        Run("frames 1");
    }

    // the first decoration turned by dragging the mouse from x0 to x1 (720 degrees a screen width)
    void Turn(int x0, int x1)
    {
        // The height stays at 300 and only the horizontal move between StartTurn and EndTurn
        // counts.
        Run("input mouse " + x0 + " 300");
        Run("MyHomeController.actualDecoHandlers[0].StartTurn");
        Run("input mouse " + x1 + " 300");
        Run("frames 1");
        Run("MyHomeController.actualDecoHandlers[0].EndTurn");
    }

    /// <summary>
    /// Passes when the two points are less than 0.001 apart, and prints both points on failure.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 1e-3f, expected + " " + actual);

    /// <summary>
    /// Holds button 0, sets the axis for one frame and zeroes it before the release, so the move is
    /// applied only once.
    /// </summary>
    void Drag(string axis, float value)
    {
        Run("input down 0");
        Run("input axis " + axis + " " + value);
        Run("frames 1");
        Run("input axis " + axis + " 0");
        Run("input up 0");
        Run("frames 1");
    }

    [Fact]
    public void MyHomeSwitchesOnWithTheHomeBuiltAroundTheAwningAndOff()
    {
        const string Building = "MyHomeController.BuildingSystems[1].";
        Product();
        Assert.False(Show<bool>("MyHomeController.MyHomeObjects.activeSelf"));
        // outside my home the wall has no doors, its two halves as wide as the awning
        Assert.False(Show<bool>(Building + "Slidedoors[0].gameObject.activeSelf"));
        Assert.Equal(2.75f, Show<Transform>(Building + "OuterWalls[0]").localScale.z, 3);
        Run("MyHomeController.Switch");
        Assert.True(Show<bool>("MyHomeController.MyHomeObjects.activeSelf"));
        Assert.True(Show<bool>(Building + "Slidedoors[0].gameObject.activeSelf"));
        Assert.Same(Show<Texture>("MyHomeController.WallTextures[0].textures[0]"), Show<Texture>("MyHomeController.BuildingWallMaterial.mainTexture"));
        Assert.Same(Show<Texture>("MyHomeController.GroundTextures[2].textures[1]"), Show<Texture>("MyHomeController.GroundMaterial.mainTexture"));
        Assert.Equal(150 / 255f, Show<Color>("MyHomeController.WindowMaterial.color").g, 3);
        // The building root at −2.75 is half the 5.5 at which BuildingSystems[3] stands.
        Assert.Equal(5.5f, Show<Transform>("MyHomeController.BuildingSystems[3].transform").localPosition.z, 3);
        Assert.Equal(-2.75f, Show<Transform>("MyHomeController.BuildingRoot").localPosition.z, 3);
        Assert.False(Show<bool>("MyHomeController.BuildingSystems[2].gameObject.activeSelf"));
        Assert.Equal(1f, Show<float>("MyHomeController.SunLight.intensity"));
        Run("MyHomeController.Switch");
        Assert.False(Show<bool>("MyHomeController.MyHomeObjects.activeSelf"));
    }

    [Fact]
    public void WallAndGroundMenusSetTheTexturesAndTheWallPatternIsChosen()
    {
        Product();
        Run("MyHomeController.CreateWallMenu");
        var groups = Show<RectTransform>("MyHomeController.WallGroundUI.ContentParent");
        // The wall menu lists 3 groups; group 1 holds two buttons, and each button's icon is its
        // texture.
        Assert.Equal(3, groups.childCount);
        var buttons = groups.GetChild(1).GetComponent<SelectGroup>().SelectButtonParent;
        Assert.Equal(2, buttons.childCount);
        Assert.Same(Show<Texture>("MyHomeController.WallTextures[1].textures[1]"), buttons.GetChild(1).GetComponent<SelectButton>().Icon.texture);
        buttons.GetChild(1).GetComponent<SelectButton>().Select.onClick.Invoke();
        // Invoking onClick and then one frame chooses group 1, wall 1, and closes the menu.
        Run("frames 1");
        Assert.Equal((1, 1), (Home.wallGroup, Home.wall));
        Assert.False(Show<bool>("MyHomeController.WallGroundUI.gameObject.activeSelf"));
        Assert.Same(Show<Texture>("MyHomeController.WallTextures[1].textures[1]"), Show<Texture>("MyHomeController.BuildingWallMaterial.mainTexture"));

        Run("MyHomeController.CreateGroundMenu");
        Assert.Equal(3, groups.childCount);
        Run("MyHomeController.SelectGround 0 1");
        Assert.Equal((0, 1), (Home.groundGroup, Home.ground));
        Assert.Same(Show<Texture>("MyHomeController.GroundTextures[0].textures[1]"), Show<Texture>("MyHomeController.GroundMaterial.mainTexture"));
        // Choosing a ground leaves the wall choice as it was.
        Assert.Equal((1, 1), (Home.wallGroup, Home.wall));

        Run("MyHomeController.SwitchWall 0");
        Assert.Equal(0, Home.type);
        // SwitchWall 0 sets type 0, and the inspector caption shows it as Door/Window.
        Assert.Equal("Door/Window", Show<string>("MyHomeInspector.MyHomeItems[3].MainDropdown.captionText.text"));
    }

    [Fact]
    public void WindowColourComesFromTheColourMenu()
    {
        Product();
        var frame = ProjectController.Instance.actualProject.awning.color.name;
        // Menu 0 is built first, then menu 1. Entry 5 of menu 1 sets the window colour, while the
        // frame colour keeps its name.
        Run("ColorFabricController.CreateColorMenu 0"); // the menu built for the frame first
        Run("ColorFabricController.CreateColorMenu 1");
        Run("Searcher.ColorList[5].button.ColorFabricButton.Select.onClick.Invoke");
        Assert.Equal("RAL 7039", Home.window.name);
        Assert.Equal(108 / 255f, Show<Color>("MyHomeController.WindowMaterial.color").r, 3);
        Assert.Equal("RAL 7039", Show<string>("MyHomeInspector.MyHomeItems[2].ContentText.text"));
        Assert.Equal(frame, ProjectController.Instance.actualProject.awning.color.name);
    }

    [Fact]
    public void SunTurnsAndDims()
    {
        Product();
        Run("MyHomeController.SunDirection 90.5");
        // The stored direction is rounded to a whole degree, 91, while the light keeps 90.5.
        Assert.Equal(91, Home.sunDir);
        Assert.Equal(90.5f, Show<Transform>("MyHomeController.SunTransform").localEulerAngles.y, 3);
        Run("MyHomeController.SunIntensity 0.25");
        Assert.Equal((0.25f, 0.25f), (Home.sunInt, Show<float>("MyHomeController.SunLight.intensity")));
    }

    [Fact]
    public void DecorationIsAddedMovedOverTheGroundTurnedAndDeleted()
    {
        Product();
        Run("MyHomeController.On");
        Run("MyHomeController.CreateDecoMenu");
        var menu = Show<RectTransform>("MyHomeController.DecoParent");
        Assert.Equal(2, menu.childCount);
        Assert.Same(Show<Texture>("MyHomeController.DecoIcons[1]"), menu.GetChild(1).GetComponent<AddDecoButton>().Icon.texture);
        Run("MyHomeController.AddDeco 0");
        // One decoration is stored, and its object starts at x 4 with its canvas open.
        var deco = Assert.Single(Home.decos);
        var handler = Show<Transform>("MyHomeController.DecoObjectsParent").GetChild(0).GetComponent<DecoHandler>();
        Assert.Equal(new Vector3(4, 0, 0), handler.transform.position);
        Assert.True(handler.DecoCanvas.gameObject.activeSelf);

        Mouse(new Vector3(4, 0, 0));
        Run("MyHomeController.actualDecoHandlers[0].StartMove");
        Mouse(new Vector3(2, 0, 1));
        Run("frames 1");
        Run("MyHomeController.actualDecoHandlers[0].EndMove");
        // The position is stored in millimetres: the move to (2, 0, 1) gives about 2000 and 1000,
        // with a small margin for the screen projection.
        Assert.InRange(deco.pos.x, 1995, 2005);
        Assert.InRange(deco.pos.z, 995, 1005);

        Turn(960, 1200);
        // The angle is kept in thousandths of a degree within 0..360 and turns against the drag:
        // 240 px to the right gives −90°, stored as 270000.
        Assert.Equal(270000, deco.angle);
        Run("MyHomeController.Switch");
        Run("MyHomeController.Switch");
        // Switching off and on again leaves one decoration object, not two.
        Assert.Equal(1, Show<Transform>("MyHomeController.DecoObjectsParent").childCount);

        Run("MyHomeController.actualDecoHandlers[0].Delete");
        // Deleting the only decoration sets decos to null, not to an empty list.
        Assert.Null(Home.decos);
        Assert.Equal(0, Show<Transform>("MyHomeController.DecoObjectsParent").childCount);
    }

    [Fact]
    public void TurnedDecorationKeepsItsAngleWhenTheProjectIsReloaded()
    {
        Product();
        Run("MyHomeController.On");
        Run("MyHomeController.AddDeco 1");
        Turn(960, 720);
        Assert.Equal(90000, Home.decos[0].angle);
        Run("ProjectController.SetTempName Garden");
        // The project is saved under a name, the app restarts, and project 0 is opened again, so
        // the angle comes back from the saved data.
        Run("ProjectController.SaveProjectAndRestart");
        Run("ProjectController.SelectProject 0");
        Run("ProjectController.StartConfiguration");
        Run("MyHomeController.On");
        var handler = Show<DecoHandler>("MyHomeController.actualDecoHandlers[0]");
        // The saved 90000 returns as 90° on DecoParent, while the model inside keeps no rotation
        // of its own.
        Assert.Equal(90f, handler.DecoParent.localEulerAngles.y, 2);
        Assert.Equal(Quaternion.identity, handler.DecoParent.GetChild(0).localRotation);
        Assert.NotNull(handler.GetComponent<CapsuleCollider>());
        // clicked and turned on from where it was saved
        Run("MyHomeController.actualDecoHandlers[0].Switch");
        Turn(960, 840);
        // Turning continues from the saved angle: 120 px to the left adds 45°, so 90 + 45 = 135.
        Assert.Equal(135000, Home.decos[0].angle);
    }

    [Fact]
    public void ClickSwitchesTheDecorationOrAPillarOfTheActiveLayer()
    {
        Product(true);
        Run("MyHomeController.On");
        Run("MyHomeController.AddDeco 0");
        Run("MyHomeController.DeactivateHandlers");
        // The click lands on the decoration's spot, 0.2 above the ground, after every handler has
        // been turned off.
        Click(new Vector3(4, 0.2f, 0));
        Assert.True(Show<bool>("MyHomeController.actualDecoHandlers[0].DecoCanvas.gameObject.activeSelf"));

        Run("TerrazzaController.EnablePillarSettings");
        Run("MyHomeController.DeactivateHandlers");
        var pillar = Show<Transform>("TerrazzaController.actualTerrazzas.PillarSystems[0].PillarSetters[2].PillarSelectScript.transform");
        Click(pillar.position);
        // While the pillar settings are open, a click selects pillar [0,2], and a click on the
        // decoration does not open its canvas.
        Assert.Equal(new[] { 0, 2 }, Show<int[]>("PillarInspector.actualIndices"));
        Click(new Vector3(4, 0.2f, 0));
        Assert.False(Show<bool>("MyHomeController.actualDecoHandlers[0].DecoCanvas.gameObject.activeSelf"));

        Run("PillarInspector.Close");
        Click(new Vector3(4, 0.2f, 0));
        // After Close, the same click opens the decoration again.
        Assert.True(Show<bool>("MyHomeController.actualDecoHandlers[0].DecoCanvas.gameObject.activeSelf"));
    }

    [Fact]
    public void MontageImageIsAddedOpenedMovedAndDeleted()
    {
        Product();
        Run("PictureComposer.OpenUI");
        Assert.False(Show<bool>("ProjectController.showDimensions"));
        Assert.True(Show<bool>("PictureComposer.PictureUI.activeSelf"));
        Assert.Same(Show<Texture>("PictureComposer.Examples[2]"), Show<Texture>("PictureComposer.ExampleButtons[2].Icon.texture"));
        Run("PictureComposer.SelectExample 1");
        Near(new Vector3(2.35f, 1.787f, 0.812f), Show<Transform>("PictureComposer.PictureCamScript.transform").position);
        Assert.Equal(69f, Show<float>("PictureComposer.PictureEye.fieldOfView"));

        Run("PictureComposer.OpenUI");
        Dialog("PictureComposer.AddNew", Image("garden.jpg", 40, 20));
        var comp = Assert.Single(Home.comps);
        var saved = new Texture2D(1, 1);
        // The image is saved under Files as base64 text in a file named after comp.file with the
        // .uimg extension, and it decodes back to 40×20.
        Assert.True(saved.LoadImage(Convert.FromBase64String(File.ReadAllText(Path.Combine(Files, comp.file + ".uimg")))));
        Assert.Equal((40, 20), (saved.width, saved.height));
        Assert.True(Show<bool>("PictureComposer.PhotoView.activeSelf"));
        // The photo fitter takes the image's aspect, 40 / 20 = 2.
        Assert.Equal(2f, Show<float>("PictureComposer.MainPhotoFitter.aspectRatio"));

        Run("PictureComposer.Switch 0");
        Drag("Mouse X", 2);
        Run("PictureComposer.Switch 3");
        Assert.True(Show<bool>("PictureComposer.PictureButtons[3].Selector.activeSelf"));
        Assert.Same(Show<Sprite>("PictureComposer.HelpSprites[3]"), Show<Sprite>("PictureComposer.HelpImage.sprite"));
        Drag("Mouse X", 2);
        Run("PictureComposer.Distort 45");
        // The stored pose uses thousandths: a position z of −1000 is the camera's −1 once the
        // composition is opened again.
        Assert.Equal((new Vector3Int(0, 0, -1000), 4000, 45), (comp.pos, comp.rot.y, comp.fov));

        Run("PictureComposer.Close");
        Assert.False(Show<bool>("PictureComposer.PhotoView.activeSelf"));
        Run("PictureComposer.OpenUI");
        Assert.Equal("1", Show<string>("PictureComposer.userConfigButtons[0].Labels[0].text"));
        Run("PictureComposer.SelectUserThumb 0");
        Run("PictureComposer.Select");
        Assert.Equal(40, Show<Texture>("PictureComposer.MainPhoto.texture").width);
        // Reopening puts the camera at the saved pose and field of view.
        Near(new Vector3(0, 0, -1), Show<Transform>("PictureComposer.PictureCamScript.transform").position);
        Assert.Equal(45f, Show<float>("PictureComposer.PictureEye.fieldOfView"));
        Drag("Mouse Y", 2); // moved on from the saved place
        Near(new Vector3(0, -1, -1), Show<Transform>("PictureComposer.PictureCamScript.transform").position);

        Run("PictureComposer.Delete");
        Assert.Empty(Home.comps);
        // Delete removes both the entry and its .uimg file; comps is left empty, not null.
        Assert.Empty(Directory.GetFiles(Files, "*.uimg"));

        // thumbnail i stands for composition i, whichever image loads first (here the first never does)
        Dialog("PictureComposer.AddNew", Image("garden.jpg", 40, 20));
        Dialog("PictureComposer.AddNew", Image("porch.jpg", 30, 30));
        var first = Home.comps[0].file;
        // With the first image gone, its thumbnail cannot load, yet button 1 still reads "2" and
        // opens the 30 px wide porch image.
        File.Delete(Path.Combine(Files, first + ".uimg"));
        Run("PictureComposer.OpenUI");
        Assert.Equal("2", Show<string>("PictureComposer.userConfigButtons[1].Labels[0].text"));
        Run("PictureComposer.SelectUserThumb 1");
        Run("PictureComposer.Select");
        Assert.Equal(30, Show<Texture>("PictureComposer.MainPhoto.texture").width);
        Run("PictureComposer.Delete");
        // Deleting the selected second composition leaves only the first one.
        Assert.Equal(first, Assert.Single(Home.comps).file);
    }

    [Fact]
    public void MontagePathThatIsNotAnImageLogsTheErrorAndAddsNothing()
    {
        Product();
        Run("PictureComposer.OpenUI");
        var path = Path.Combine(data, "notes.png");
        // A .png file holding text cannot be decoded. Console.Out is captured to read the log and
        // is restored in finally.
        File.WriteAllText(path, "not an image");
        var output = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { Dialog("PictureComposer.AddNew", path); }
        finally { Console.SetOut(output); }
        Assert.Contains("Failed to decode texture", log.ToString());
        // comps stays null, no .uimg file is written and the picture UI stays open.
        Assert.Null(Home.comps);
        Assert.Empty(Directory.GetFiles(Files, "*.uimg"));
        Assert.True(Show<bool>("PictureComposer.PictureUI.activeSelf"));
    }

    [Fact]
    public void FileDialogSamplesShowTheChosenImageOrTexts()
    {
        Start();
        Dialog("CanvasSampleOpenFileImage.Button.onClick.Invoke", Image("photo.png", 12, 7));
        Assert.Equal((12, 7), (Show<Texture>("CanvasSampleOpenFileImage.output.texture").width, Show<Texture>("CanvasSampleOpenFileImage.output.texture").height));
        File.WriteAllText(Path.Combine(data, "a.txt"), "first ");
        File.WriteAllText(Path.Combine(data, "b.txt"), "second");
        Dialog("CanvasSampleOpenFileText.Button.onClick.Invoke", Path.Combine(data, "b.txt"));
        Assert.Equal("second", Show<string>("CanvasSampleOpenFileText.output.text"));
        // Several files are given in one answer, separated by ';', and their texts are joined in
        // the order given.
        Dialog("CanvasSampleOpenFileTextMultiple.Button.onClick.Invoke", Path.Combine(data, "a.txt") + ";" + Path.Combine(data, "b.txt"));
        Assert.Equal("first second", Show<string>("CanvasSampleOpenFileTextMultiple.output.text"));
    }
}
