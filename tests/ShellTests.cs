/*
 * Checks the app shell around the products: version choice and sign-in, the intro carousel,
 * languages, web links, user-data deletion, menus, quality levels, input fields and small UI
 * helpers. Each test starts the app, drives it with console commands through Run and reads state
 * with Show. PlayerPrefs values show what persists, and Program.Quit followed by Start acts as a
 * restart. The sign-in test sends its request to a local listener on a port from FreePort and
 * removes the host entry in finally. The web-link test captures standard output and restores it
 * afterwards.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Rendering.PostProcessing;
using Xunit;

public class ShellTests : AppTest
{
    /// <summary>
    /// Binds to port 0 on loopback so the system picks an unused port, reads that port and releases
    /// it for the sign-in listener to take.
    /// </summary>
    static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    /// <summary>
    /// Same setup as a fresh awning project but without Start, for tests that have already started
    /// the app.
    /// </summary>
    void StartAwning()
    {
        Run("Intro.SelectVersion 0");
        Run("ProjectController.CreateNew");
        Run("AwningsController.AwningsStart 0");
        Run("AwningsController.SelectProduct 0");
    }

    [Fact]
    public void CustomerVersionSetsUpTheShellWhileTheDealerChoiceOnlyOpensSignIn()
    {
        Start();
        Run("LanguageController.Switch 2");
        // Picking the dealer version only opens the sign-in dialog. The customer preference stays
        // unwritten, so GetInt returns the default 99.
        Run("Intro.SelectVersion 1");
        Assert.True(Show<bool>("Intro.LoginUI.activeSelf"));
        Assert.Equal(99, PlayerPrefs.GetInt("customer", 99));

        // The customer version stores 0, switches the intro to its layout and shows the carousel
        // on its first dot. French is active, so the sign-in label is French.
        Run("Intro.SelectVersion 0");
        Assert.Equal(0, PlayerPrefs.GetInt("customer", 99));
        Assert.Equal(0, Show<int>("ProjectController.customerVersion"));
        Assert.False(Show<bool>("Intro.DimensionsButton.activeSelf"));
        Assert.True(Show<bool>("Intro.PartnerLink.gameObject.activeSelf"));
        Assert.Equal("S'identifier", Show<string>("Intro.LoginText.text"));
        Assert.Equal(334f, Show<Vector2>("Intro.BurgerContent.sizeDelta").y);
        Assert.Equal(Show<Vector2>("Intro.PartnerLink.sizeDelta").y, Show<Vector2>("Intro.InspectorMenu.offsetMin").y);
        Assert.True(Show<bool>("Carousel.gameObject.activeSelf") && Show<bool>("Carousel.Dots[0].isOn"));
    }

    [Fact]
    public void SignInButtonStaysOffWhileAFieldIsEmptyOrTooShort()
    {
        Start();
        // The login button needs all three fields. With email and ID set, a three-letter password
        // keeps it off and a fourth letter turns it on.
        Run("Intro.RetailerEmail a@b.de");
        Run("Intro.RetailerID 1234");
        Assert.False(Show<bool>("Intro.RetailerLoginButton.interactable"));
        Run("Intro.RetailerPassword abc");
        Assert.False(Show<bool>("Intro.RetailerLoginButton.interactable"));
        Run("Intro.RetailerPassword abcd");
        Assert.True(Show<bool>("Intro.RetailerLoginButton.interactable"));
    }

    [Fact]
    public void SignInIsRefusedByTheStandInAndFailsWithoutIt()
    {
        Start();
        // Host of the login URL; it is removed from UnityWebRequest.hosts in finally so no entry
        // for it outlives this test.
        var host = new Uri(Show<string>("LoginManager.loginUrl")).Host;
        try
        {
            // Starts the listener that receives the sign-in request on a free port. German is
            // chosen so that the request's Language is de-DE.
            Program.SignInStandIn(FreePort());
            Run("LanguageController.Switch 1");
            Run("Intro.RetailerEmail dealer@example.com");
            Run("Intro.RetailerID 4711");
            Run("Intro.RetailerPassword secret");
            Run("Intro.RetailerLogin");
            // A refused sign-in keeps the dialog open and sets nothing: no signed-in flag, no
            // customer preference and no loading screen.
            Assert.True(Show<bool>("Intro.LoginUI.activeSelf"));
            Assert.False(Show<bool>("ProjectController.retailerSignedIn"));
            Assert.Equal(99, PlayerPrefs.GetInt("customer", 99));
            Assert.False(Show<bool>("ProjectController.LoadingScreen.activeSelf"));
            // The request body is JSON: the ID as a number, the email as typed, the password as a
            // lowercase hex MD5 of its UTF-8 bytes, the culture name and the device model.
            var body = JObject.Parse(StandIns.SignInStandIn.lastRequest);
            Assert.Equal(4711, (int)body["CustomerId"]);
            Assert.Equal("dealer@example.com", (string)body["EmailAddress"]);
            Assert.Equal(Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes("secret"))).ToLowerInvariant(), (string)body["PasswordHash"]);
            Assert.Equal("de-DE", (string)body["Language"]);
            Assert.Equal("Desktop", (string)body["DeviceModel"]);

            // nothing listens on the mapped port any more
            StandIns.SignInStandIn.Stop();
            // Hiding the dialog first shows that the failed request opens it again.
            Run("Intro.LoginUI.SetActive false");
            Run("Intro.RetailerLogin");
            Assert.True(Show<bool>("Intro.LoginUI.activeSelf"));
            Assert.False(Show<bool>("ProjectController.retailerSignedIn"));
        }
        finally
        {
            StandIns.SignInStandIn.Stop();
            UnityWebRequest.hosts.Remove(host);
        }
    }

    [Fact]
    public void SigningOnTheCustomerVersionOpensSignIn()
    {
        Start();
        Run("Intro.SelectVersion 0");
        Run("Intro.Signing");
        Assert.True(Show<bool>("Intro.LoginUI.activeSelf"));
        Assert.Equal(0, PlayerPrefs.GetInt("customer", 99));
        Assert.Equal("Sign In", Show<string>("Intro.LoginText.text"));
    }

    [Fact]
    public void CarouselScrollsSkipsStopsOnDragAndStaysHiddenWhenAsked()
    {
        Start();
        Run("Intro.SelectVersion 0");
        Run("frames 200");
        // After 200 frames the carousel has moved on to panel 1 at position 0.25; in the later
        // check, panel 2 sits at 0.5.
        Assert.Equal(0.25f, Show<float>("Carousel.Scroller.horizontalNormalizedPosition"), 3);
        Assert.True(Show<bool>("Carousel.Dots[1].isOn"));
        // Dragging stops the automatic scroll: the carousel component is disabled and the snap
        // component takes over at the current panel, 1 of 4.
        Run("Carousel.StartDrag");
        Assert.Equal(4, Show<int>("Carousel.Content.childCount"));
        Assert.Equal(1, Show<int>("Carousel.ScrollSnap.startingPanel"));
        Assert.True(Show<bool>("Carousel.ScrollSnap.enabled") && Show<bool>("Carousel.Scroller.enabled"));
        Assert.False(Show<bool>("Carousel.enabled"));
        // Skip 2 moves to panel 2, turning its dot on and the previous one off.
        Run("Carousel.Skip 2");
        Run("frames 150");
        Assert.Equal(0.5f, Show<float>("Carousel.Scroller.horizontalNormalizedPosition"), 3);
        Assert.True(Show<bool>("Carousel.Dots[2].isOn"));
        Assert.False(Show<bool>("Carousel.Dots[1].isOn"));

        // The don't-show-again choice survives a restart: the carousel stays hidden and the toggle
        // is on.
        Run("Intro.DontShowAgain true");
        Program.Quit();
        Start();
        Assert.False(Show<bool>("Carousel.gameObject.activeSelf"));
        Assert.True(Show<bool>("Intro.DontShowAgainToggle.isOn"));
    }

    [Fact]
    public void LanguagesSwitchTextsCultureAndDecimalSeparator()
    {
        Start();
        // Per language index: English, German, French, Dutch. Only English uses '.' as the decimal
        // separator, and each switch stores its index under lng.
        string[] texts = { "Version", "Version", "Version", "Versie" }, cultures = { "en-GB", "de-DE", "fr-FR", "nl-NL" };
        for (int n = 0; n < 4; n++)
        {
            Run("LanguageController.Switch " + n);
            Assert.Equal(texts[n] + " 2.0\n© 2022 Fenvero", Show<string>("ProjectController.AppVersion.lngText.text"));
            Assert.Equal(cultures[n], Show<string>("LanguageController.culture.Name"));
            Assert.Equal(n == 0 ? '.' : ',', Show<char>("LanguageController.decimalChar"));
            Assert.Equal(n, PlayerPrefs.GetInt("lng", -1));
        }
        // LngEntry returns the entry as a quoted string in Dutch, since index 3 is still active,
        // and an empty quoted string for an unknown key.
        Assert.Equal("\"Versie\"", Program.Execute("LanguageController.LngEntry version"));
        Assert.Equal("\"\"", Program.Execute("LanguageController.LngEntry noSuchKey"));

        // Test steps to the next language and wraps after the last: from 3 it goes to 0, then to
        // 1, moving the toggles along.
        Run("LanguageController.Test");
        Assert.Equal(0, Show<int>("LanguageController.actualLng"));
        Assert.True(Show<bool>("LanguageController.LanguageToggles[0].isOn"));
        Run("LanguageController.Test");
        Assert.True(Show<bool>("LanguageController.LanguageToggles[1].isOn"));
        Assert.False(Show<bool>("LanguageController.LanguageToggles[0].isOn"));

        // Refresh rewrites texts from the current language. German is active, and its version
        // label uses the same word as the English one.
        Run("ProjectController.AppVersion.lngText.set_text x");
        Run("LanguageController.Refresh");
        Assert.Equal("Version 2.0\n© 2022 Fenvero", Show<string>("ProjectController.AppVersion.lngText.text"));
    }

    [Fact]
    public void WebLinksOpenThePagesOfTheCurrentLanguage()
    {
        Start();
        // Opened links are written to standard output as OpenURL lines, so output is swapped for a
        // StringWriter and restored in finally.
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            Run("LanguageController.Switch 3");
            // Six handlers give six lines in call order, all for the Dutch pages; the service link
            // and the partner search open the same page.
            foreach (var handler in new[] { "LanguageController.OpenServiceURL", "LanguageController.OpenPrivacyURL", "LanguageController.RetailerRegistration",
                                            "LanguageController.OnlineHelp", "LanguageController.ForgotPassword", "PartnerSearch.StartSearch" })
                Run(handler);
        }
        finally { Console.SetOut(console); }
        Assert.Equal(new[]
        {
            "OpenURL https://nl.shade-maker.example/vakhandelaar-zoeken", "OpenURL https://nl.shade-maker.example/gegevensbescherming",
            "OpenURL https://shop.shade-maker.example/Auth", "OpenURL https://shop.shade-maker.example/Auth/Hilfe/Index3DDesigner",
            "OpenURL https://shop.shade-maker.example/Auth/Passwort", "OpenURL https://nl.shade-maker.example/vakhandelaar-zoeken",
        }, output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries));
    }

    [Fact]
    public void UserDataIsDeletedOnTheNextStartOnlyWhenAsked()
    {
        // A saved project and a loose image are written before the first start, so there is user
        // data to keep or delete.
        File.WriteAllText(Path.Combine(Files, "a.wko2"), "{\"name\":\"Garden\",\"date\":\"2026-01-02_1000\",\"fileName\":\"a\"}");
        File.WriteAllText(Path.Combine(Files, "note.jpg"), "x");
        Start();
        Run("Intro.SelectVersion 0");
        // false stores 0 under delete. After a restart the project is still listed, and the
        // version choice is skipped because the customer version was saved.
        Run("Intro.SetDeleteUserData false");
        Assert.Equal(0, PlayerPrefs.GetInt("delete", -1));
        Program.Quit();
        Start();
        Assert.Single(Show<System.Collections.IList>("ProjectController.AllProjects"));
        Assert.False(Show<bool>("Intro.VersionUI.activeSelf"));

        // true takes effect on the next start: every file is removed, no project is listed, the
        // version choice shows again and the delete key is gone.
        Run("Intro.SetDeleteUserData true");
        Program.Quit();
        Start();
        Assert.Empty(Directory.GetFiles(Files));
        Assert.Empty(Show<System.Collections.IList>("ProjectController.AllProjects"));
        Assert.True(Show<bool>("Intro.VersionUI.activeSelf"));
        Assert.Equal(-1, PlayerPrefs.GetInt("delete", -1));
    }

    [Fact]
    public void MenuButtonsShowTheirInspectorAndHeadersSwitchItsContent()
    {
        Start();
        // Invoking button 1 shows its switch object, hides the other one and resets the inspector
        // index to its first content.
        Run("MenuSwitcher.Buttons[1].onClick.Invoke");
        Assert.True(Show<bool>("MenuSwitcher.SwitchObjects[1].gameObject.activeSelf"));
        Assert.False(Show<bool>("MenuSwitcher.SwitchObjects[0].gameObject.activeSelf"));
        Assert.Equal(0, Show<int>("ProjectController.inspectorIndex"));
        Assert.True(Show<bool>("MenuSwitcher.SwitchObjects[1].contents[0].gameObject.activeSelf"));

        // A header button sets the inspector index and shows only the matching content.
        Run("MenuSwitcher.SwitchObjects[1].headerButtons[2].onClick.Invoke");
        Assert.Equal(2, Show<int>("ProjectController.inspectorIndex"));
        Assert.True(Show<bool>("MenuSwitcher.SwitchObjects[1].contents[2].gameObject.activeSelf"));
        Assert.False(Show<bool>("MenuSwitcher.SwitchObjects[1].contents[0].gameObject.activeSelf"));
    }

    [Fact]
    public void RightMenuSlidesOverFramesAndJumpsOnOpenAndClose()
    {
        Start();
        // The right menu rests at x 550 when closed and at 0 when open. Slide animates between the
        // two over several frames, while Open and Close jump at once.
        Assert.Equal(550f, Show<Vector2>("MenuSlider.RightMenu.anchoredPosition").x);
        Run("MenuSlider.Slide");
        Run("frames 7");
        var x = Show<Vector2>("MenuSlider.RightMenu.anchoredPosition").x;
        // Seven frames leave the menu part way, strictly between the two ends.
        Assert.InRange(x, 1f, 549f);
        Run("frames 30");
        Assert.Equal(0f, Show<Vector2>("MenuSlider.RightMenu.anchoredPosition").x);
        Run("MenuSlider.Slide");
        Run("frames 40");
        Assert.Equal(550f, Show<Vector2>("MenuSlider.RightMenu.anchoredPosition").x);
        Run("MenuSlider.Open");
        Assert.Equal(0f, Show<Vector2>("MenuSlider.RightMenu.anchoredPosition").x);
        Run("MenuSlider.Close");
        Assert.Equal(550f, Show<Vector2>("MenuSlider.RightMenu.anchoredPosition").x);
    }

    [Fact]
    public void QualityLevelsSwitchProbeAndEffectsAndComeBackAtProjectStart()
    {
        Start();
        // The four effect settings are read once from the volume's profile, and their active flags
        // are checked after each Set.
        var profile = Show<PostProcessVolume>("QualityManager.Volume").profile;
        profile.TryGetSettings(out Vignette vignette);
        profile.TryGetSettings(out AmbientOcclusion ao);
        profile.TryGetSettings(out ColorGrading cc);
        profile.TryGetSettings(out Bloom bloom);
        // Level 0 turns the probe and all four effects off, and level 1 turns only the probe on.
        // The toggle sprites mark which level is active.
        Run("QualityManager.Set 0");
        Assert.Equal(0, QualitySettings.level);
        Assert.False(Show<bool>("QualityManager.Probe.enabled"));
        Assert.False(vignette.active || ao.active || cc.active || bloom.active);
        Assert.Equal("On", Show<Sprite>("QualityManager.QualityToggles[0].sprite").name);
        Run("QualityManager.Set 1");
        Assert.True(Show<bool>("QualityManager.Probe.enabled"));
        Assert.False(vignette.active || ao.active || cc.active);
        Assert.Equal("Off", Show<Sprite>("QualityManager.QualityToggles[0].sprite").name);
        Assert.Equal("On", Show<Sprite>("QualityManager.QualityToggles[1].sprite").name);

        // Starting a project keeps level 1, the last level set.
        StartAwning();
        Assert.Equal(1, Show<int>("QualityManager.level"));
        // With sun intensity 0.2, level 2 turns vignette, ambient occlusion and colour grading on
        // with contrast 0 and leaves bloom off. Max picks level 3, stores it under quality, raises
        // contrast to 10 and turns bloom on at intensity 6.
        Run("MyHomeController.SunIntensity 0.2");
        Run("QualityManager.Set 2");
        Assert.True(vignette.active && ao.active && cc.active);
        Assert.Equal(0f, cc.contrast.value);
        Assert.False(bloom.active);
        Run("QualityManager.Max");
        Assert.Equal(3, PlayerPrefs.GetInt("quality", -1));
        Assert.Equal(10f, cc.contrast.value);
        Assert.True(bloom.active);
        Assert.Equal(6f, bloom.intensity.value, 3);
    }

    [Fact]
    public void DecimalInputsKeepDigitsAndOneSeparatorOfTheLanguage()
    {
        Start();
        // Input keeps digits and the language's first separator, and drops everything from a
        // second separator on. For example, '1a2.5.3' gives '12.5', and in German '7.5,25,1' gives
        // '75,25', with the '.' dropped as a foreign character.
        Run("AwningInspector.BasicItems[1].MainInput.set_text 1a2.5.3");
        Assert.Equal("12.5", Show<string>("AwningInspector.BasicItems[1].MainInput.text"));
        Run("LanguageController.Switch 1");
        Run("AwningInspector.BasicItems[1].MainInput.set_text 7.5,25,1");
        Assert.Equal("75,25", Show<string>("AwningInspector.BasicItems[1].MainInput.text"));
        // A leading separator leaves the field empty.
        Run("AwningInspector.BasicItems[1].MainInput.set_text ,5");
        Assert.Equal("", Show<string>("AwningInspector.BasicItems[1].MainInput.text"));
    }

    [Fact]
    public void TabMovesAlongTheDimensionInputsAndLabelsFaceTheCamera()
    {
        Start();
        StartAwning();
        string Selected() => Show<string>("EventSystem.currentSelectedGameObject.transform.parent.name");
        // Tab moves to the next dimension input, skipping BasicItems[3], and Shift+Tab goes back;
        // the selection is read one frame after each key.
        Run("AwningInspector.BasicItems[1].MainInput.Select");
        Run("input key Tab");
        Run("frames 1");
        Assert.Equal("BasicItems[2]", Selected());
        Run("input key Tab");
        Run("frames 1");
        Assert.Equal("BasicItems[4]", Selected());
        Run("input down LeftShift");
        Run("input key Tab");
        Run("frames 1");
        Assert.Equal("BasicItems[2]", Selected());

        // The label's forward direction must point at the Me transform within 0.01.
        var look = Show<Transform>("LookAtMe.thisTransform");
        var toCamera = (Show<Transform>("LookAtMe.Me").position - look.position).normalized;
        Assert.True(Vector3.Distance(toCamera, look.forward) < 0.01f);
    }

    [Fact]
    public void ScreenResizeReappliesTextsAndMenuPosition()
    {
        Start();
        Run("ProjectController.AppVersion.lngText.set_text x");
        Run("MenuSlider.Slide");
        Run("frames 5");
        // A resize to 1280 × 720 reapplies the language texts, undoing the 'x', and puts a
        // half-slid menu at its open position.
        Run("input screen 1280 720");
        Run("frames 1");
        Assert.Equal("Version 2.0\n© 2022 Fenvero", Show<string>("ProjectController.AppVersion.lngText.text"));
        Assert.Equal(0f, Show<Vector2>("MenuSlider.RightMenu.anchoredPosition").x);
    }

    [Fact]
    public void SpinnerFillsBackAndForthWhileEnabledAndToggleGraphicSwapsSprites()
    {
        Start();
        float min = 1, max = 0;
        bool clockwise = false, counter = false;
        // Over 130 frames the fill runs from near 0 to near 1, and the fill direction takes both
        // values.
        for (int i = 0; i < 130; i++)
        {
            Run("frames 1");
            var f = Show<float>("Spin.Spinner.fillAmount");
            min = Math.Min(min, f); max = Math.Max(max, f);
            if (Show<bool>("Spin.Spinner.fillClockwise")) clockwise = true; else counter = true;
        }
        Assert.True(min < 0.05f && max > 0.95f && clockwise && counter);
        // An inactive spinner keeps its fill amount.
        Run("Spin.gameObject.SetActive false");
        var stopped = Show<float>("Spin.Spinner.fillAmount");
        Run("frames 20");
        Assert.Equal(stopped, Show<float>("Spin.Spinner.fillAmount"));

        // ToggleGraphic shows the Delete sprite when off and the Add sprite when on.
        Run("ToggleGraphic.Switch false");
        Assert.Equal("Delete", Show<Sprite>("ToggleGraphic.CheckMark.sprite").name);
        Run("ToggleGraphic.Switch true");
        Assert.Equal("Add", Show<Sprite>("ToggleGraphic.CheckMark.sprite").name);
    }
}
