/*
 * Captures screenshots of the 3D view and turns them into shareable images. Share and SearchImages
 * hide the main canvas, fill the product and date labels, and start the GetImages coroutine. That
 * coroutine reads the screen at maximum quality, places that shot inside a second layout, renders
 * the layout through ExportEye at a fixed 2100x2970 size, and adds both textures to shareTextures.
 * BuildUI then redraws the thumbnails, the main preview and the scroll height from shareTextures
 * and actualPreview. Select, Delete and Reset change that shared state. Now either hands the
 * textures to NativeShare on mobile or writes JPG files through a save dialog on other platforms.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

using SFB;


public class Sharing : MonoBehaviour
{
    //Export
    public ExportInfo ExportInfoScript;

    //Close Sliders
    public MenuSlider MenuSliderScript;
    public PillarInspector PillarInspectorScript;

    //Cameras Container
    public Camera Eye;
    public Camera ExportEye;

    //Share UI
    public GameObject ShareUI;

    /// <summary>
    /// One slot per storable texture; its length caps how many captures Share allows. The slot at
    /// index shareTextures.Count acts as the add button, so BuildUI resets it instead of filling
    /// it.
    /// </summary>
    public ShareThumb[] ShareThumbnails;
    public ScrollRect ThumbsScroller;
    public RectTransform ThumbsContent;
    public RawImage MainPreview;
    public AspectRatioFitter MainPreviewFitter;
    public RectTransform Info;
    public Text CaptureProduct;
    public Text CaptureDate;

    //Share Canvas
    public Canvas MainCanvas;
    public GameObject CaptureObject;
    public GameObject Capture;
    public GameObject Export;
    public RawImage ExportImage;
    public AspectRatioFitter ExportFitter;

    /// <summary>
    /// Textures created by GetImages and destroyed here by Reset and Delete. They are kept in
    /// capture order, with each capture adding the screen shot first and then the export render.
    /// </summary>
    private List<Texture2D> shareTextures = new List<Texture2D>();
    /// <summary>
    /// Index into shareTextures shown in MainPreview; -1 means no preview.
    /// </summary>
    private int actualPreview;

    private void Start()
    {
        MainCanvas.enabled = true;
        CaptureObject.SetActive(false);
        Capture.SetActive(false);
        Export.SetActive(false);
        ExportEye.enabled = false;

        for (int i = 0; i < ShareThumbnails.Length; i++)
        {
            // Copies the loop variable so each closure keeps its own index; capturing i directly
            // would give every button the final value of i.
            int j = i;
            ShareThumbnails[i].GetComponentInChildren<Button>().onClick.AddListener(delegate { Select(j); });
        }
    }

    /// <summary>
    /// Destroys every owned texture before clearing the list, then unloads unused assets. Slot 0
    /// stays active as the add button and all other slots are hidden.
    /// </summary>
    public void Reset()
    {
        actualPreview = -1;

        //Clear Textures
        for (int i = 0; i < shareTextures.Count; i++)
        {
            Destroy(shareTextures[i]);
        }
        shareTextures.Clear();
        Resources.UnloadUnusedAssets();

        //Clear UI
        for (int i = 0; i < ShareThumbnails.Length; i++)
        {
            ShareThumbnails[i].Reset();

            if (i > 0) ShareThumbnails[i].gameObject.SetActive(false);

        }
    }

    /// <summary>
    /// When there is room, any running capture is stopped by name, vent icons and handlers are
    /// hidden so they stay out of the shot, and a new capture starts. Once the slots are full, only
    /// the share panel opens.
    /// </summary>
    public void Share()
    {
        if (shareTextures.Count < ShareThumbnails.Length)
        {
            StopCoroutine("GetImages");

            TerrazzaController.Instance.HideRoofVentIcons();
            MyHomeController.Instance.DeactivateHandlers();

            AddImages();
        }
        else
        {
            ShareUI.SetActive(true);
        }
    }

    /// <summary>
    /// Starts a capture without the room check and without hiding the vent icons or handlers.
    /// </summary>
    public void SearchImages() 
    {
        AddImages();
    }

    private void AddImages()
    {
        MainCanvas.enabled = false;
        CaptureObject.SetActive(true);
        Capture.SetActive(true);

        //Close Sliders and Inspectors
        MenuSliderScript.Close();
        Export.SetActive(false);
        PillarInspectorScript.Close();

        string name = "";
        // For a terrace, categories below 3 take their name from the category table, with " Plus"
        // added when the model index is 1; higher categories use the terrace key. Otherwise the
        // awning name is used.
        if (ProjectController.Instance.isTerrazza)
        {
            int cat = ProjectController.Instance.actualProject.terrazza.cat;
            if (cat < 3)
            {
                name = TerrazzaController.Instance.categoryNames[cat];
                if (ProjectController.Instance.actualProject.terrazza.model.index == 1)
                {
                    name = name + " Plus";
                }
            }
            else
            {
                name = ProjectController.Instance.actualProject.terrazza.key;
            }
        }
        else
        {
            name = ProjectController.Instance.actualProject.awning.name;
        }

        CaptureProduct.text = name + " | ";

        string dateString = "";
        // Language 0 writes day-month-year separated by dashes; every other language uses dots.
        if(LanguageController.Instance.actualLng == 0) dateString = DateTime.Now.ToString("dd-MM-yyyy");
        else dateString = DateTime.Now.ToString("dd.MM.yyyy");

        CaptureDate.text = dateString;

        // Each label is sized to its preferred text width and Info is widened to fit both plus 80
        // units of padding, e.g. widths 120 and 200 give 400.
        float dateWidth = CaptureDate.preferredWidth;
        CaptureDate.rectTransform.sizeDelta = new Vector2(dateWidth, CaptureDate.rectTransform.sizeDelta.y);
        float productWidth = CaptureProduct.preferredWidth;
        CaptureProduct.rectTransform.sizeDelta = new Vector2(productWidth, CaptureProduct.rectTransform.sizeDelta.y);

        Info.sizeDelta = new Vector2(dateWidth + productWidth + 80, Info.sizeDelta.y);


        // Started by name so Share can stop it with StopCoroutine("GetImages"); the date string is
        // passed on to ExportInfo.
        StartCoroutine("GetImages", dateString);
    }

    IEnumerator GetImages(string date)
    {
        // The first wait lets the hidden canvas and the capture overlay take effect. The second
        // lets a frame render at maximum quality, so ReadPixels reads that finished frame.
        yield return new WaitForEndOfFrame();

        int oldQuality = QualityManager.Instance.level;
        QualityManager.Instance.Max();

        yield return new WaitForEndOfFrame();

        Rect rect;

        //MAIN EYE IMAGE
        rect = new Rect(0f, 0f, Eye.rect.width * Screen.width, Eye.rect.height * Screen.height);
        Texture2D m_Texture = new Texture2D(Mathf.FloorToInt(rect.width), Mathf.FloorToInt(rect.height), TextureFormat.RGB24, false);
        m_Texture.ReadPixels(rect, 0, 0, false);
        m_Texture.Apply();
        shareTextures.Add(m_Texture);
        // The preview points at the screen shot; the export render is appended after it.
        actualPreview = shareTextures.Count - 1;

        Capture.SetActive(false);
       

        //EXPORT EYE
        Export.SetActive(true);

        //Activate export camera
        ExportEye.enabled = true;

        // The export layout shows the screen shot just taken, and its aspect ratio comes from that
        // texture's pixel size.
        ExportImage.texture = shareTextures[shareTextures.Count - 1];
        ExportFitter.aspectRatio = (float)shareTextures[shareTextures.Count - 1].width / shareTextures[shareTextures.Count - 1].height;

        ExportInfoScript.Setup(date);


        // Fixed portrait output size with a 16-bit depth buffer on the render texture.
        Texture2D m_ExportTexture = new Texture2D(2100, 2970, TextureFormat.RGB24, false);
        RenderTexture exportRender = new RenderTexture(2100, 2970, 16);

        ExportEye.targetTexture = exportRender;
        // Making exportRender the active target is what makes the following ReadPixels read from
        // it rather than from the screen. Afterwards it is cleared and the render texture
        // destroyed.
        RenderTexture.active = exportRender;

        ExportEye.Render();

        m_ExportTexture.ReadPixels(new Rect(0f, 0f, 2100f, 2970f), 0, 0, false);
        m_ExportTexture.Apply();
        shareTextures.Add(m_ExportTexture);

        RenderTexture.active = null;
        Destroy(exportRender);



        ExportEye.enabled = false;

        MainCanvas.enabled = true;
        CaptureObject.SetActive(false);
        Capture.SetActive(false);
        Export.SetActive(false);

        // Restores the quality level saved before Max was called.
        QualityManager.Instance.Set(oldQuality);

        BuildUI();
    }

    /// <summary>
    /// Shows one thumbnail per texture and uses the next free slot as the add button when there is
    /// room. It then shows the preview, or hides it when actualPreview is -1.
    /// </summary>
    void BuildUI()
    {
        //Shares
        for (int i = 0; i < ShareThumbnails.Length; i++)
        {
            if (i < shareTextures.Count)
            {
                ShareThumbnails[i].gameObject.SetActive(true);
                ShareThumbnails[i].Set(shareTextures[i]);
            }
            else
            {
                ShareThumbnails[i].gameObject.SetActive(false);
            }
        }

        //Add button
        if (shareTextures.Count < ShareThumbnails.Length)
        {
            ShareThumbnails[shareTextures.Count].gameObject.SetActive(true);
            ShareThumbnails[shareTextures.Count].Reset();
        }

        if (actualPreview >= 0)
        {
            MainPreview.gameObject.SetActive(true);
            MainPreview.texture = shareTextures[actualPreview];
            MainPreviewFitter.aspectRatio = (float)shareTextures[actualPreview].width / shareTextures[actualPreview].height;
            ShareThumbnails[actualPreview].SelectMe();
        }
        else
        {
            MainPreview.texture = null;
            MainPreview.gameObject.SetActive(false);
        }

        // Counts the thumbnails plus the add slot, with at most 6 shown. The height is 230 per
        // item, 30 per gap and 40 at top and bottom, so 2 textures give 3 items and 690 + 60 + 80
        // = 830.
        int hCount = Mathf.Min(shareTextures.Count + 1, 6);
        float contentSize = (hCount * 230) + ((hCount - 1) * 30) + (40 + 40);
        ThumbsContent.sizeDelta = new Vector2(ThumbsContent.sizeDelta.x, contentSize);
        // A normalized y of 1 scrolls the list back to the top.
        ThumbsScroller.normalizedPosition = new Vector2(ThumbsScroller.normalizedPosition.x, 1f);

        ShareUI.SetActive(true);
    }

    /// <summary>
    /// Does nothing without textures, and an unnamed project falls back to a fixed default file
    /// name.
    /// </summary>
    public void Now()
    {
        if (shareTextures.Count > 0)
        {
            string name = "";
            if (string.IsNullOrEmpty(ProjectController.Instance.actualProject.name)) name = "fenvero_3D_Designer";
            else name = ProjectController.Instance.actualProject.name;

            // At most six files are shared. A single image gets no number suffix; otherwise the
            // first hCount textures are named _01 to _06.
            int hCount = Mathf.Min(shareTextures.Count, 6);

            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // On mobile a timestamp (year down to seconds) is appended so repeated shares get
                // distinct names.
                name = name + "_" + DateTime.Now.ToString("yyyyMMddHHmmss");
                switch (hCount)
                {
                    case 1:

                        new NativeShare()
                            .AddFile(shareTextures[0], name + ".jpg")
                            .SetSubject("fenvero 3D Designer")
                            .Share();

                        break;

                    case 2:

                        new NativeShare()
                            .AddFile(shareTextures[0], name + "_01.jpg")
                            .AddFile(shareTextures[1], name + "_02.jpg")
                            .SetSubject("fenvero 3D Designer")
                            .Share();

                        break;

                    case 3:

                        new NativeShare()
                            .AddFile(shareTextures[0], name + "_01.jpg")
                            .AddFile(shareTextures[1], name + "_02.jpg")
                            .AddFile(shareTextures[2], name + "_03.jpg")
                            .SetSubject("fenvero 3D Designer")
                            .Share();

                        break;

                    case 4:

                        new NativeShare()
                            .AddFile(shareTextures[0], name + "_01.jpg")
                            .AddFile(shareTextures[1], name + "_02.jpg")
                            .AddFile(shareTextures[2], name + "_03.jpg")
                            .AddFile(shareTextures[3], name + "_04.jpg")
                            .SetSubject("fenvero 3D Designer")
                            .Share();

                        break;

                    case 5:

                        new NativeShare()
                            .AddFile(shareTextures[0], name + "_01.jpg")
                            .AddFile(shareTextures[1], name + "_02.jpg")
                            .AddFile(shareTextures[2], name + "_03.jpg")
                            .AddFile(shareTextures[3], name + "_04.jpg")
                            .AddFile(shareTextures[4], name + "_05.jpg")
                            .SetSubject("fenvero 3D Designer")
                            .Share();

                        break;

                    case 6:

                        new NativeShare()
                            .AddFile(shareTextures[0], name + "_01.jpg")
                            .AddFile(shareTextures[1], name + "_02.jpg")
                            .AddFile(shareTextures[2], name + "_03.jpg")
                            .AddFile(shareTextures[3], name + "_04.jpg")
                            .AddFile(shareTextures[4], name + "_05.jpg")
                            .AddFile(shareTextures[5], name + "_06.jpg")
                            .SetSubject("fenvero 3D Designer")
                            .Share();
                        break;
                }
            }
            else
            {
                // Other platforms save the files locally instead.
                SaveOnStandalone(name);
            }
        }
    }

    void SaveOnStandalone(string imageName)
    {
        // The dialog title is chosen by language index, and winPath, remembered between calls, is
        // the starting folder.
        var paths = StandaloneFileBrowser.SaveFilePanel(winTitles[LanguageController.Instance.actualLng], winPath, imageName, "jpg");

        if (!string.IsNullOrEmpty(paths))
        {
            // Strips the last four characters as the extension, e.g. C:\Out\house.jpg becomes
            // C:\Out\house, and every texture is then written as house_01.jpg, house_02.jpg and so
            // on at JPG quality 90. Unlike the mobile branch, this writes all textures.
            string fileName = paths.Remove(paths.Length - 4, 4);

            // Rebuilds the folder by dropping the last backslash-separated segment; a path without
            // backslashes leaves winPath empty.
            var splitPath = paths.Split('\\');
            winPath = "";
            for (int i = 0; i < splitPath.Length - 1; i++)
            {
                winPath = winPath + splitPath[i] + "\\";
            }



            for (int i = 0; i < shareTextures.Count; i++)
            { 
                var path = System.IO.Path.Combine(fileName + "_" + (i + 1).ToString("d2") + ".jpg");
                byte[] bytes = shareTextures[i].EncodeToJPG(90);

                System.IO.File.WriteAllBytes(path, bytes);
            }
        }
    }

    /// <summary>
    /// Indices that have a texture become the preview. Pressing the add slot, which has no texture,
    /// closes the share panel instead.
    /// </summary>
    public void Select(int index)
    {
        if (shareTextures.Count > index)
        {
            actualPreview = index;
            BuildUI();
        }
        else
        {
            ShareUI.SetActive(false);
        }
    }

    /// <summary>
    /// Removes the previewed texture and moves the preview to the first remaining one, or to -1
    /// when the list is empty.
    /// </summary>
    public void Delete() 
    {
        if (shareTextures.Count > 0)
        {
            Destroy(shareTextures[actualPreview]);
            shareTextures.RemoveAt(actualPreview);
        }

        if (shareTextures.Count > 0)
            actualPreview = 0;
        else
            actualPreview = -1;

        BuildUI();
    }

    /// <summary>
    /// Last folder chosen in the save dialog, reused as its starting folder.
    /// </summary>
    private string winPath = "";
    /// <summary>
    /// Indexed by LanguageController's actualLng, so it needs an entry for every language index in
    /// use.
    /// </summary>
    public readonly string[] winTitles =
    {
        "Save",
        "Speichern",
        "Enregistrer",
        "Opslaan"
    };
}
