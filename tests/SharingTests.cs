/*
 * Drives the sharing feature end to end through console commands: each test builds a product with
 * Product, then calls Sharing methods by name and reads their private state with Show. Share is
 * expected to produce two images per call, the on-screen view and a 2100 × 2970 export sheet, and
 * to keep at most six images. Select, Delete and Now then work on that list, with Save feeding the
 * file dialog's answer through standard input. The export-sheet checks read its Left and Right
 * columns row by row, so their expected strings carry the sheet's layout, language and number
 * formats.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SharingTests : AppTest
{
    /// <summary>
    /// Starts the app, picks version 0, makes a new project and opens the first product of either
    /// the patio-roof list or the awning list; the capture and sheet texts checked later come from
    /// this product.
    /// </summary>
    void Product(bool patioRoof)
    {
        Start();
        Run("Intro.SelectVersion 0");
        Run("ProjectController.CreateNew");
        Run(patioRoof ? "TerrazzaController.TerrazzasStart Terrazzas" : "AwningsController.AwningsStart 0");
        Run(patioRoof ? "TerrazzaController.SelectProduct 0" : "AwningsController.SelectProduct 0");
    }

    static Sharing S => Scene.Get<Sharing>();
    /// <summary>
    /// Re-read on every access, so each check sees the list as it is after the last command.
    /// </summary>
    static List<Texture2D> Images => Show<List<Texture2D>>("Sharing.shareTextures");
    static bool On(string path) => Show<GameObject>(path).activeSelf;

    // a column of the export sheet, an empty line as "-"
    static string Column(string side) =>
        string.Join("|", Show<Transform>("ExportInfo." + side).GetComponentsInChildren<RectTransform>().Where(r => r.parent && r.parent.name == side)
            .Select(r => r.GetComponentInChildren<Text>()?.text ?? "-"));

    // the save dialog's answer typed on the console
    void Save(string answer)
    {
        var input = Console.In;
        // The newline ends the line the dialog reads; the old reader is put back in finally so a
        // failing Now leaves no redirected input behind for later tests.
        Console.SetIn(new StringReader(answer + "\n"));
        try { Run("Sharing.Now"); }
        finally { Console.SetIn(input); }
    }

    [Fact]
    public void ShareCapturesTheViewAndTheExportSheetThenShowsBothThumbnails()
    {
        Product(false);
        Run("MyHomeController.AddDeco 0");
        int quality = QualityManager.Instance.level;
        Run("Sharing.Share");
        // A share leaves the decoration handler added above inactive.
        Assert.False(Show<bool>("MyHomeController.actualDecoHandlers[0].isActive"));
        Assert.Equal("Opal Design II / LED | ", S.CaptureProduct.text);
        Assert.Equal(DateTime.Now.ToString("dd-MM-yyyy"), S.CaptureDate.text);
        // One share yields two images in this order: the view at screen size, then the export
        // sheet at 2100 × 2970. The first image also fills the sheet's picture.
        Assert.Equal(new[] { (Screen.width, Screen.height), (2100, 2970) }, Images.Select(t => (t.width, t.height)));
        Assert.Same(Images[0], S.ExportImage.texture);
        Assert.Equal("fenvero 3D Designer|" + DateTime.Now.ToString("dd-MM-yyyy"), Show<Text>("ExportInfo.Left.children[0].Text").text + "|" + Show<Text>("ExportInfo.Right.children[0].Text").text);
        Assert.True(On("Sharing.ShareUI") && S.MainCanvas.enabled);
        // After capturing, the capture-only objects and the export camera are off again, and the
        // quality level matches the one read before Share.
        Assert.False(On("Sharing.Capture") || On("Sharing.Export") || On("Sharing.CaptureObject") || S.ExportEye.enabled);
        Assert.Equal(quality, QualityManager.Instance.level);
        // There are six thumbnail slots; with two images three are active, and the third has no
        // preview, so one empty slot follows the last image.
        Assert.Equal(new[] { true, true, true, false, false, false }, S.ShareThumbnails.Select(t => t.gameObject.activeSelf));
        Assert.Equal(new[] { true, true, false }, S.ShareThumbnails.Take(3).Select(t => t.Preview.activeSelf));
        Assert.Equal(0, Show<int>("Sharing.actualPreview"));
        Assert.True(S.ShareThumbnails[0].Selected.enabled);
        Assert.Same(Images[0], S.MainPreview.texture);

        // Two more shares bring the list to six images, the limit the next Share keeps to.
        Run("Sharing.Share");
        Run("Sharing.Share");
        Run("Sharing.Select 6"); // no such image: closes the share UI
        Assert.False(On("Sharing.ShareUI"));
        Run("Sharing.Share"); // six images: only opens the share UI
        Assert.Equal(6, Images.Count);
        Assert.True(On("Sharing.ShareUI"));
    }

    [Fact]
    public void ASecondShareStopsTheFirstCapture()
    {
        Product(false);
        // The direct call starts a capture that the console Share stops, so only one pair, two
        // images, is stored instead of four.
        S.Share(); // a second click before the capture has run
        Run("Sharing.Share");
        Assert.Equal(2, Images.Count);
    }

    [Fact]
    public void ExportSheetListsTheProductsDetailsInTheLanguage()
    {
        Product(false);
        Run("LedController.Show [0,true]");
        Run("Sharing.Share");
        // Columns pair up row by row: a label on the left and its value on the right, with '-' for
        // spacer rows. Turning the LED on adds the Light row and its value.
        Assert.Equal("fenvero 3D Designer|-|-|Opal Design II / LED|-|Width × projection|-|Colour|-|Pattern|-|Volant shape|-|-|Options|-|Light", Column("Left"));
        Assert.Equal(DateTime.Now.ToString("dd-MM-yyyy") + "|-|-||-|5500 mm × 3000 mm|-|RAL 7319 Grey|-|3-831|-|No valance|-|-||-|LED lighting warm white", Column("Right"));
        Run("LanguageController.Switch 1");
        // After switching to German, SearchImages rebuilds the sheet in that language and the list
        // grows from two to four images; the date switches to dd.MM.yyyy.
        Run("Sharing.SearchImages");
        Assert.Equal(4, Images.Count);
        Assert.Equal("fenvero 3D Designer|-|-|Opal Design II / LED|-|Breite × Ausfall|-|Farbe|-|Dessin|-|Volant-Form|-|-|Optionen|-|Licht", Column("Left"));
        Assert.StartsWith(DateTime.Now.ToString("dd.MM.yyyy") + "|-|-||-|5500 mm × 3000 mm|-|RAL 7319 Grau|-|3-831|-|", Column("Right"));
        Program.Quit();

        // The rows stay German after the restart, so the language choice persists across Quit and
        // Start.
        Product(true);
        Run("TerrazzaController.ShowRoofVentIcons");
        Run("Sharing.Share");
        // Share turns the roof-vent icons off, both the project flag and the first vent toggle.
        Assert.False(ProjectController.Instance.showRoofVentIcons || On("TerrazzaController.actualTerrazzas.Systems[0].roof.VentToggles[0].gameObject"));
        Assert.Equal("Terrazza Originale | ", S.CaptureProduct.text);
        Assert.Equal("fenvero 3D Designer|-|-|Terrazza Originale|-|Breite × Tiefe|-|Höhe|-|Vorderkantenhöhe|-|Farbe|-|Pfosten|-|Dachrinnen-Typ|-|-|Optionen", Column("Left"));
        // The patio-roof sheet has height and front-height rows and ends with an empty options
        // value.
        Assert.Equal(DateTime.Now.ToString("dd.MM.yyyy") + "|-|-||-|4000 mm × 3000 mm|-|2500 mm|-|2000 mm|-|RAL 7319 Grau|-|90 (rund)|-|Dachrinne 160|-|-|", Column("Right"));
        Run("LanguageController.Switch 0");
        Run("Sharing.SearchImages");
        Assert.Equal("fenvero 3D Designer|-|-|Terrazza Originale|-|Width × depth|-|Height|-|Front height|-|Colour|-|Posts|-|Eave type|-|-|Options", Column("Left"));
        Assert.EndsWith("|RAL 7319 Grey|-|90 (round)|-|Eave 160|-|-|", Column("Right"));
    }

    [Fact]
    public void SelectPreviewsAnImageAndDeleteRemovesIt()
    {
        Product(false);
        Run("Sharing.Share");
        // Select moves both the main preview and the selected marker to image 1.
        Run("Sharing.Select 1");
        Assert.Same(Images[1], S.MainPreview.texture);
        Assert.True(S.ShareThumbnails[1].Selected.enabled && !S.ShareThumbnails[0].Selected.enabled);
        var first = Images[0];
        // Delete removes the selected image and previews the remaining first one. The active slots
        // shrink so that one slot without a preview still follows the last image.
        Run("Sharing.Delete");
        Assert.Same(first, Assert.Single(Images));
        Assert.Same(first, S.MainPreview.texture);
        Assert.Equal(new[] { true, true, false }, S.ShareThumbnails.Take(3).Select(t => t.gameObject.activeSelf));
        Assert.False(S.ShareThumbnails[1].Preview.activeSelf);
        Run("Sharing.Delete");
        // With the last image gone the main preview is hidden. A further Delete does nothing, and
        // Select 0 on an empty list closes the share UI like an out-of-range index.
        Assert.Empty(Images);
        Assert.False(On("Sharing.MainPreview.gameObject"));
        Run("Sharing.Delete"); // nothing left: no fault
        Run("Sharing.Select 0");
        Assert.False(On("Sharing.ShareUI"));
    }

    [Fact]
    public void NowSavesEachImageAsANumberedJpgAndACancelledDialogNothing()
    {
        Product(false);
        Run("Sharing.Share");
        var folder = Directory.CreateDirectory(Path.Combine(data, "shots")).FullName;
        // An empty answer counts as a cancelled dialog, so no file is written.
        Save("");
        Assert.Empty(Directory.GetFiles(folder));
        // The answer is a base path. Now appends a two-digit index starting at 01 in list order
        // plus .jpg, so two images give garden_01.jpg and garden_02.jpg, the second being the
        // full-size export sheet.
        Save(Path.Combine(folder, "garden"));
        Assert.Equal(new[] { "garden_01.jpg", "garden_02.jpg" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n));
        var image = new Texture2D(1, 1);
        Assert.True(image.LoadImage(File.ReadAllBytes(Path.Combine(folder, "garden_02.jpg"))));
        Assert.Equal((2100, 2970), (image.width, image.height));
    }
}
