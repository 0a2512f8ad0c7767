/*
 * Checks what the app shows at start-up depending on what is stored: nothing, a saved version and
 * language, or project files in the Files folder. Each test starts the app, sometimes after
 * writing files or quitting, and reads state through Show.
 */
using System.IO;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : AppTest
{
    [Fact]
    public void CleanStartShowsTheVersionChoiceAfterTheLaunchFade()
    {
        // A clean start ends with the launch canvas gone, the background faded out, the version
        // choice shown and no projects listed.
        Start();
        Assert.True(Show<bool>("Intro.VersionUI.activeSelf"));
        Assert.False(Show<bool>("AppLaunch.LaunchCanvas.activeSelf"));
        Assert.True(Show<bool>("AppLaunch.MainCanvas.activeSelf"));
        Assert.True(Show<Color>("AppLaunch.Background.color").a < 0.01f);
        Assert.False(Show<bool>("Intro.RetailerLoginButton.interactable"));
        Assert.Empty(Show<System.Collections.IList>("ProjectController.AllProjects"));
    }

    [Fact]
    public void SavedCustomerVersionAndGermanGoStraightToTheCustomerVersion()
    {
        Start();
        Run("Intro.SelectVersion 0");
        Run("LanguageController.Switch 1");
        Program.Quit();

        // The saved customer version skips the choice, and the saved language brings German texts,
        // culture and separator.
        Start();
        Assert.False(Show<bool>("Intro.VersionUI.activeSelf"));
        Assert.Equal("Anmelden", Show<string>("Intro.LoginText.text"));
        Assert.Equal("de-DE", Show<string>("LanguageController.culture.Name"));
        Assert.Equal(',', Show<char>("LanguageController.decimalChar"));
        Assert.True(Show<bool>("Carousel.gameObject.activeSelf"));
    }

    [Fact]
    public void SavedProjectsAreListedAutosaveFirst()
    {
        // The autosave file is listed first even though its date is older. Each label shows the
        // name and, on a second line, the date part before the underscore.
        File.WriteAllText(Path.Combine(Files, "a.wko2"), JsonConvert.SerializeObject(new Project { name = "Garden", date = "2026-01-02_1000", fileName = "a" }));
        File.WriteAllText(Path.Combine(Files, "autosave.wko2"), JsonConvert.SerializeObject(new Project { name = "AUTOSAVE", date = "2026-01-01_0900", fileName = "autosave" }));
        Start();
        Assert.Equal("AUTOSAVE", Show<string>("ProjectController.AllProjects[0].name"));
        Assert.Equal("Garden", Show<string>("ProjectController.AllProjects[1].name"));
        Assert.Equal("Garden\n2026-01-02", Show<Transform>("ProjectController.ProjectParent").GetChild(1).GetComponent<UIProject>().Names[0].text);
    }
}
