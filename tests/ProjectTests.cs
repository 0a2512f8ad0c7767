/*
 * Tests the project list, saving, autosave, reopening, deleting, starting over, undo, dimension
 * lines and the orbit camera. Some tests seed the Files folder with .wko2 JSON files first, and
 * others create projects by running awning commands. Results are checked in the files written to
 * disk and in controller state read by path. "frames N" advances the app N frames, which drives
 * the autosave timer and the camera input.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ProjectTests : AppTest
{
    void Write(string file, string name, string date, MyHome home = null) =>
        File.WriteAllText(Path.Combine(Files, file + ".wko2"), JsonConvert.SerializeObject(new Project { name = name, date = date, fileName = file, myHome = home ?? new MyHome() }));

    /// <summary>
    /// The project names in the list's current order.
    /// </summary>
    static string[] Names() => Show<List<Project>>("ProjectController.AllProjects").Select(p => p.name).ToArray();

    void NewAwning()
    {
        Run("AwningsController.AwningsStart 0");
        Run("ProjectController.CreateNew");
        Run("AwningsController.SelectProduct 0");
    }

    /// <summary>
    /// SaveProjectAndRestart returns to the start screen, so this can be called again to add
    /// another project.
    /// </summary>
    void SaveAwning(string name, int width)
    {
        NewAwning();
        Run("AwningsController.Width " + width);
        Run("ProjectController.SetTempName " + name);
        Run("ProjectController.SaveProjectAndRestart");
    }

    [Fact]
    public void ProjectsAreListedAndSortedAutosaveFirstAndAFileThatIsNotJsonIsSkipped()
    {
        Write("b", "Beta", "2026-03-01_1000");
        Write("a", "alpha", "2026-01-01_1000");
        Write("autosave", "AUTOSAVE", "2025-01-01_1000");
        // This file is not JSON and must be left out of the list without stopping the load.
        File.WriteAllText(Path.Combine(Files, "broken.wko2"), "not json");
        Start();
        // The default order puts autosave first, then sorts by name ignoring case: alpha comes
        // before Beta even though 'B' sorts before 'a' by ordinal.
        Assert.Equal(new[] { "AUTOSAVE", "alpha", "Beta" }, Names());
        Run("ProjectController.SortDate");
        // Sorting by date puts the newest first but still keeps autosave at the top, although its
        // date is the oldest.
        Assert.Equal(new[] { "AUTOSAVE", "Beta", "alpha" }, Names());
        // Only three buttons are built, because the broken file was skipped.
        Assert.Equal(3, Show<RectTransform>("ProjectController.ProjectParent").childCount);
        // A button label is the name, a newline and the date part before the underscore.
        Assert.Equal("Beta\n2026-03-01", Show<string>("ProjectController.ProjectButtons[1].Names[0].text"));
        Assert.Same(Show<Sprite>("ProjectController.AutoSaveIcon"), Show<Sprite>("ProjectController.ProjectButtons[0].Icons[0].sprite"));
        Run("ProjectController.SortAlphabet");
        Assert.Equal(new[] { "AUTOSAVE", "alpha", "Beta" }, Names());
        // After the alphabetical sort, index 2 is Beta.
        Run("ProjectController.SelectProject 2");
        Assert.Equal("Beta", Show<string>("ProjectController.actualProject.name"));
    }

    [Fact]
    public void NewProjectStartsTheConfigurationWithTheCameraOnTheProduct()
    {
        Start();
        NewAwning();
        // A fresh awning project is not a terrazza and is not dirty. It shows the default width of
        // 5500 and an empty name.
        Assert.False(Show<bool>("ProjectController.isTerrazza"));
        Assert.False(Show<bool>("ProjectController.isDirty"));
        Assert.Equal("5500", Show<string>("AwningInspector.BasicItems[1].MainInput.text"));
        Assert.Equal("", Show<string>("ProjectController.ProjectName.text"));
        var cam = Show<FreeCamera>("ProjectController.FreeCameraScript");
        Assert.True(cam.enabled);
        // The camera pivots on the product at (0.45, 1.5, 0), stays within its distance limits and
        // faces the pivot. Its forward matches the normalised direction to the pivot within 1e-3.
        Assert.True((cam.pivotPoint - new Vector3(0.45f, 1.5f, 0)).magnitude < 1e-4f);
        float distance = (cam.transform.position - cam.pivotPoint).magnitude;
        Assert.InRange(distance, cam.MinMaxDistance.x, cam.MinMaxDistance.y);
        Assert.True((cam.transform.forward - (cam.pivotPoint - cam.transform.position) / distance).magnitude < 1e-3f);
    }

    [Fact]
    public void NamedProjectKeepsItsFileAndIsListedAgainAfterTheRestart()
    {
        Start();
        NewAwning();
        Run("AwningsController.Width 4000");
        Run("ProjectController.SetTempName Patio");
        Run("ProjectController.SaveActualProject false");
        // Saving twice still leaves one file, because a named project keeps its file.
        Run("ProjectController.SaveActualProject false");
        var file = Assert.Single(Directory.GetFiles(Files, "*.wko2"));
        var json = JObject.Parse(File.ReadAllText(file));
        Assert.Equal("Patio", (string)json["name"]);
        // The stored fileName is the file name without the .wko2 extension.
        Assert.Equal(Path.GetFileNameWithoutExtension(file), (string)json["fileName"]);
        Assert.Matches(@"^\d{4}-\d\d-\d\d_\d{4}$", (string)json["date"]);
        Assert.Equal(4000, (int)json["awning"]["width"]["z"]);
        // An awning project writes an awning section and has no terrazza key at all.
        Assert.Null(json["terrazza"]);
        Assert.False(Show<bool>("ProjectController.isDirty"));

        // After the restart no project is open, and the list is reloaded with the saved width.
        Run("ProjectController.SaveProjectAndRestart");
        Assert.Single(Directory.GetFiles(Files, "*.wko2"));
        Assert.Null(Show<Project>("ProjectController.actualProject"));
        Assert.Equal("Patio", Show<string>("ProjectController.AllProjects[0].name"));
        Assert.Equal(4000, Show<int>("ProjectController.AllProjects[0].awning.width.z"));

        // reopened, autosaved on the way and saved: the save still goes to its own file
        Run("ProjectController.SelectProject 0");
        Run("ProjectController.StartConfiguration");
        Run("AwningsController.Width 4500");
        // 7250 frames passes the autosave point, as the autosave test shows: 7150 frames write
        // nothing and 100 more do.
        Run("frames 7250");
        Run("ProjectController.SaveActualProject false");
        // The same file is read again and now holds the new width under the old name.
        json = JObject.Parse(File.ReadAllText(file));
        Assert.Equal(("Patio", 4500), ((string)json["name"], (int)json["awning"]["width"]["z"]));
    }

    [Fact]
    public void AutosaveAfter120SecondsIsNotShownAsAProjectName()
    {
        Start();
        NewAwning();
        // 7150 frames are not enough for an autosave; 100 more frames write autosave.wko2.
        Run("frames 7150");
        Assert.Empty(Directory.GetFiles(Files));
        Run("frames 100");
        var path = Path.Combine(Files, "autosave.wko2");
        var json = JObject.Parse(File.ReadAllText(path));
        Assert.Equal("AUTOSAVE", (string)json["name"]);

        // reopened from the list with a montage image: the export sheet and the montage leave the name out
        json["myHome"]["comps"] = JArray.Parse("[{\"file\":\"m1\"}]");
        File.WriteAllText(path, json.ToString());
        File.WriteAllText(Path.Combine(Files, "m1.uimg"), "");
        Run("Intro.StartOver");
        Run("ProjectController.SelectProject 0");
        Run("ProjectController.StartConfiguration");
        Run("ExportInfo.Setup 2026-01-01");
        // The first text on the left of the export sheet is a fixed heading, not the AUTOSAVE
        // name.
        Assert.Equal("fenvero 3D Designer", Show<RectTransform>("ExportInfo.Left").GetChild(0).GetComponentInChildren<Text>().text);
        Run("PictureComposer.OpenUI");
        // The montage button is labelled with its number instead of the project name.
        Assert.Equal("1", Show<string>("PictureComposer.userConfigButtons[0].Labels[0].text"));
    }

    [Fact]
    public void SelectedProjectOpensWithItsSavedValues()
    {
        Start();
        SaveAwning("Patio", 4000);
        SaveAwning("Garden", 5000);
        // The list is sorted by name (Garden, Patio), so index 1 is Patio.
        Run("ProjectController.SelectProject 1");
        // Only the chosen button shows its Selected marker, and the start button becomes
        // clickable.
        Assert.True(Show<bool>("ProjectController.ProjectButtons[1].Selected.activeSelf"));
        Assert.False(Show<bool>("ProjectController.ProjectButtons[0].Selected.activeSelf"));
        Assert.True(Show<bool>("ProjectController.SelectButton.interactable"));
        Run("ProjectController.StartConfiguration");
        Assert.Equal("4000", Show<string>("AwningInspector.BasicItems[1].MainInput.text"));
        Assert.Equal("Patio", Show<string>("ProjectController.ProjectName.text"));
        // Unity's bool conversion on the Transform checks that the awning model exists.
        Assert.True(Show<Transform>("AwningsController.awningsModel"));
    }

    [Fact]
    public void DeleteRemovesTheProjectAndItsMontageImagesAndDeleteAllEmptiesTheFolder()
    {
        Write("b", "Beta", "2026-03-01_1000", new MyHome { comps = new[] { new PictureComp { file = "b1" } } });
        File.WriteAllText(Path.Combine(Files, "b1.uimg"), "");
        Write("a", "alpha", "2026-01-01_1000");
        Start();
        // The list is sorted alphabetically (alpha, Beta), so index 1 is Beta, whose montage image
        // is b1.
        Run("ProjectController.SelectProject 1");
        Run("ProjectController.Delete");
        // Deleting Beta removes both b.wko2 and b1.uimg.
        Assert.Equal(new[] { "a.wko2" }, Directory.GetFiles(Files).Select(Path.GetFileName));
        Assert.Equal(new[] { "alpha" }, Names());
        Run("ProjectController.DeleteAll");
        Assert.Empty(Directory.GetFiles(Files));
        Assert.Empty(Names());
    }

    [Fact]
    public void StartOverAsksToSaveUnsavedChangesOtherwiseReturnsToTheStartScreen()
    {
        Start();
        NewAwning();
        Run("AwningsController.Width 4000");
        Run("Intro.StartOver");
        // With unsaved changes, StartOver shows the save prompt and keeps the open project.
        Assert.True(Show<bool>("Intro.SaveLastProject.activeSelf"));
        Assert.NotNull(Show<Project>("ProjectController.actualProject"));

        Run("ProjectController.SaveActualProject false");
        // Puts both start-screen objects into the opposite state, so the asserts below show that
        // StartOver resets them.
        Show<GameObject>("Intro.ActivesOnStart[0]").SetActive(false);
        Show<GameObject>("Intro.InActivesOnStart[0]").SetActive(true);
        Run("Intro.StartOver");
        // After the save, StartOver closes the project, destroys the awning model and shows one
        // listed project. The task counter is back at 0 and the loading screen is hidden.
        Assert.Null(Show<Project>("ProjectController.actualProject"));
        Assert.False(Show<Transform>("AwningsController.awningsModel"));
        Assert.True(Show<bool>("Intro.ActivesOnStart[0].activeSelf"));
        Assert.False(Show<bool>("Intro.InActivesOnStart[0].activeSelf"));
        Assert.Single(Names());
        Assert.Equal(0, Show<int>("ProjectController.taskCounter"));
        Assert.False(Show<bool>("ProjectController.LoadingScreen.activeSelf"));
    }

    [Fact]
    public void UndoRestoresTheLastCopiesAndWithNoneLeftOnlyClearsDirty()
    {
        Start();
        NewAwning();
        Run("ProjectController.SetTempName Patio");
        Run("ProjectController.SaveName");
        // With nothing to undo after naming, Undo only clears the dirty flag and leaves the name.
        Run("ProjectController.Undo");
        Assert.False(Show<bool>("ProjectController.isDirty"));
        Assert.Equal("Patio", Show<string>("ProjectController.actualProject.name"));

        Run("AwningsController.Width 4000");
        Run("AwningsController.Width 4500");
        // Each undo steps back one edit: first to 4000, then to the default 5500.
        Run("ProjectController.Undo");
        Assert.Equal("4000", Show<string>("AwningInspector.BasicItems[1].MainInput.text"));
        Run("ProjectController.Undo");
        Assert.Equal(5500, Show<int>("ProjectController.actualProject.awning.width.z"));
        Assert.Equal("5500", Show<string>("AwningInspector.BasicItems[1].MainInput.text"));

        // Twenty-two edits leave only twenty copies, because the undo list is capped at 20.
        for (int i = 0; i < 22; i++) Run("AwningsController.Width " + (3000 + i * 100));
        Assert.Equal(20, Show<List<Project>>("ProjectController.UndoList").Count);
    }

    [Fact]
    public void DimensionsShowTheMeasuredWidthAndLinesAndHideWhenOff()
    {
        Start();
        NewAwning();
        // Called with no argument, SwitchDimensions turns the dimensions on.
        Run("ProjectController.SwitchDimensions");
        var dimensions = Show<Dimensioning[]>("Awnings.Dimensions");
        Assert.All(dimensions, d => Assert.True(d.DimensionUI.activeSelf));
        // The dimension texts in order: width 5500, then 2977, LEW 2400 and UK 2400.
        Assert.Equal(new[] { "5500", "2977", "LEW 2400", "UK 2400" }, dimensions.Select(d => d.DimensionText.text));
        Assert.True(Show<bool>("Awnings.Dimensions[0].arrowLine.active"));
        Assert.Equal(6, Show<List<Vector3>>("Awnings.Dimensions[0].arrowLine.points3").Count);
        Assert.Equal(2, Show<List<Vector3>>("Awnings.Dimensions[3].line.points3").Count);
        // With false, every dimension UI and the arrow line are hidden.
        Run("ProjectController.SwitchDimensions false");
        Assert.DoesNotContain(dimensions, d => d.DimensionUI.activeSelf);
        Assert.False(Show<bool>("Awnings.Dimensions[0].arrowLine.active"));

        // a patio roof measures each segment; on a single front the overall width instead of the segment's
        Run("TerrazzaController.TerrazzasStart Terrazzas");
        Run("TerrazzaController.SelectProduct 1");
        Run("ProjectController.SwitchDimensions true");
        // Product 1's first system lists its segment width, the two heights and 3000.
        Assert.Equal(new[] { "4000", "LEW 2500", "LEE 2000", "3000" }, Show<Dimensioning[]>("TerrazzaController.actualTerrazzas.Systems[0].Dimensions").Select(d => d.DimensionText.text));
        // Product 3's system has three dimensions, and the roof's own dimension 0 shows the
        // overall 10000.
        Run("TerrazzaController.SelectProduct 3");
        Assert.Equal(3, Show<Dimensioning[]>("TerrazzaController.actualTerrazzas.Systems[0].Dimensions").Length);
        Assert.Equal("10000", Show<string>("TerrazzaController.actualTerrazzas.Dimensions[0].DimensionText.text"));
    }

    [Fact]
    public void MouseDragOrbitsTheCameraAroundThePivotAndTheWheelZoomsWithinLimits()
    {
        Start();
        NewAwning();
        var cam = Show<FreeCamera>("ProjectController.FreeCameraScript");
        float Distance() => (cam.transform.position - cam.pivotPoint).magnitude;
        var start = cam.transform.position;
        var distance = Distance();
        // Presses at (100,100), drags to (200,150) and releases, running one frame after each step
        // so the camera reads the input.
        foreach (var line in new[] { "input mouse 100 100", "input down 0", "frames 1", "input mouse 200 150", "frames 1", "input up 0", "frames 1" })
            Run(line);
        var moved = cam.transform.position;
        Assert.True((moved - start).magnitude > 1);
        // Orbiting moves the camera by more than one unit but keeps its distance to the pivot.
        Assert.Equal(distance, Distance(), 3);
        // Moving the mouse after the release no longer moves the camera.
        Run("input mouse 400 150");
        Run("frames 1");
        Assert.Equal(moved, cam.transform.position);

        // A large forward scroll stops at the minimum distance, and a large backward scroll stops
        // at the maximum.
        Run("input axis Mouse ScrollWheel 0.9");
        Run("frames 1");
        Assert.Equal(cam.MinMaxDistance.x, Distance(), 3);
        Run("input axis Mouse ScrollWheel -5");
        Run("frames 1");
        Run("input axis Mouse ScrollWheel 0");
        Assert.Equal(cam.MinMaxDistance.y, Distance(), 3);
    }
}
