/*
 * Runs the color, fabric and decor pickers and applies each choice to the shared materials and to
 * the current project in ProjectController. Start parses the "colors" and "fabrics" JSON text
 * assets, and ColorFabricsMenu builds one UI group per color set or fabric group from that data.
 * Opening a menu stores menuType, and the next SelectColor or SelectFabric call reads it to decide
 * which materials and project fields change before the model is refreshed. The LoadOnProjectStart
 * overloads load fabric textures from Resources for a saved awning or terrazza.
 */
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
using System;

/// <summary>
/// Single scene-wide instance, reached through the static Instance field.
/// </summary>
public class ColorFabricController : MonoBehaviour
{
    /// <summary>
    /// Filled from the "colors" text asset by LoadData, so it is replaced at Start even if assigned
    /// in the Inspector.
    /// </summary>
    public FenveroColors AllColors;
    /// <summary>
    /// Filled from the "fabrics" text asset by LoadData; the group order here fixes the order of
    /// FabricObjects.
    /// </summary>
    public FenveroFabrics AllFabrics;
    public AwningsController AwningsControllerScript;

    [Space(20)]
    public GameObject ColorUI;
    public GameObject FabricUI;
    public GameObject DecorUI;
    public RectTransform ColorGroupParent;
    public ScrollRect ColorScroller;
    public RectTransform FabricGroupParent;
    public ScrollRect FabricScroller;
    public RectTransform ColorFabricGroupPrefab;
    public Sprite[] DecorSprites;

    /// <summary>
    /// Index 0 stands for no decor, so entry i here lines up with decorColors[i - 1] and with
    /// Decor.mat values.
    /// </summary>
    public readonly string[] decorKeys = { "None", "aluSilver", "aluCopper", "aluBrown", "aluBrass", "aluAnthra" };

    /// <summary>
    /// One hex color per non-"None" decor key, five in all, turned into decorColors in Start.
    /// </summary>
    readonly string[] decorHexColors =
        {
            "F2FBFF",
            "83432b",
            "59473c",
            "8f733e",
            "60666b",
        };

    /// <summary>
    /// Records which kind of menu was built last.
    /// </summary>
    bool isColorMenu = false;

    /// <summary>
    /// Parallel to decorHexColors and filled once in Start; SetDecor indexes it with Decor.mat - 1.
    /// </summary>
    Color[] decorColors;

    /// <summary>
    /// Set once the fabric groups exist, so CreateFabricsMenuCo builds them only on the first open
    /// and then just filters them.
    /// </summary>
    bool wasFabricsMenu = false;

    bool isVolantFabricsMenu = false;

    /// <summary>
    /// Shared between color and fabric menus: the last opened menu decides how SelectColor or
    /// SelectFabric reads it, and -1 matches no case.
    /// </summary>
    int menuType = -1;

    /// <summary>
    /// One UI group object per AllFabrics.groups entry, in the same order; each object is named
    /// after its group key so it can be matched against allowed keys.
    /// </summary>
    GameObject[] FabricObjects;

    /// <summary>
    /// Fabric group keys that make SelectFabric set rotateOnVerticals.
    /// </summary>
    List<string> groupsToRotate = new List<string>() {"my_collections", "modern_basics_blue"};
    public static ColorFabricController Instance;
    /// <summary>
    /// Set by SelectFabric to whether the chosen fabric's group key is in groupsToRotate.
    /// </summary>
    public bool rotateOnVerticals;

    private void Awake()
    {
        // A second copy destroys its whole GameObject and returns, so the first instance stays
        // registered.
        if (Instance != null && Instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            Instance = this;
        }
    }

    void OnApplicationQuit()
    {
        // Clears the static reference so it does not outlive the session.
        Instance = null;
    }

    private void Start()
    {
        // Data must be loaded before any menu is built, because ColorFabricsMenu and the lookups
        // read AllColors and AllFabrics.
        LoadData();
        // Example: decorHexColors[1] becomes decorColors[1], which SetDecor uses for Decor.mat 2.
        decorColors = new Color[decorHexColors.Length];
        for (int i = 0; i < decorHexColors.Length; i++)
        {
            decorColors[i] = HexToColor(decorHexColors[i]);
        }
    }

    void LoadData()
    {
        // AddTask and RemoveTask bracket the parse so ProjectController counts it as running work.
        ProjectController.Instance.AddTask();
        TextAsset colorsText = Resources.Load<TextAsset>("colors");
        // Json.NET maps the text onto FenveroColors; a missing "colors" asset makes colorsText
        // null and the call throws.
        AllColors = JsonConvert.DeserializeObject<FenveroColors>(colorsText.ToString());

        TextAsset fabricsText = Resources.Load<TextAsset>("fabrics");
        AllFabrics = JsonConvert.DeserializeObject<FenveroFabrics>(fabricsText.ToString());
        ProjectController.Instance.RemoveTask();
    }

    /// <summary>
    /// Types: 
    /// 0 - awning
    /// 1 - myhome
    /// 2 - terrazza
    /// </summary>
    /// <param name="type">The type used to remember which Material you need to change with the ColorSet</param>
    public void CreateColorMenu(int type)
    {
        // When the color groups already exist, the menu is only reshown with the new type and
        // nothing is rebuilt.
        if (ColorGroupParent.childCount > 0)
        {
            menuType = type;
            ColorUI.SetActive(true);
            ProjectController.Instance.RemoveTask();
            return;
        }
        // The task added here is removed at the end of ColorFabricsMenu once the groups are built.
        ProjectController.Instance.AddTask();
        // Started by name so the type travels as the coroutine's single argument.
        StartCoroutine(nameof(CreateColorMenuCo), type);
    }

    IEnumerator CreateColorMenuCo(int type)
    {
        // Building waits two frame ends, so it runs after the current frame has rendered.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        ColorUI.SetActive(true);
        if (type == 1)
        {
            // Type 1 is the window color of the home scene, whose handlers are switched off while
            // the picker is open.
            MyHomeController.Instance.DeactivateHandlers();
        }
        menuType = type;
        // Builds the color groups.
        ColorFabricsMenu(true, false, true);
    }

    /// <summary>
    /// Types: 
    /// 0 - Standard
    /// 1 - Volant
    /// 2 - Reflex Sub
    /// 3 - Reflex Top
    /// </summary>
    /// <param name="type">The type used to remember which Material you need to change with the FabricSet</param>
    public void CreateFabricsMenu(int type, int index)
    {
        // Only the type reaches the coroutine.
        StartCoroutine(nameof(CreateFabricsMenuCo), type);
    }

    IEnumerator CreateFabricsMenuCo(int type)
    {
        // Stored before any waiting so SelectFabric and SetFabrics see the new type.
        menuType = type;

        bool isVolant = false;
        // Type 1 marks the volant; every other type counts as non-volant.
        switch (type)
        {
            case 0:
                isVolant = false;
                break;
            case 1:
                isVolant = true;
                break;
            default:
                isVolant = false;
                break;
        }


        // Builds the fabric menu the first time it is opened
        if (!wasFabricsMenu)
        {
            // Matched by the RemoveTask at the end of ColorFabricsMenu.
            ProjectController.Instance.AddTask();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            // Builds every fabric group once; later opens only hide or show them.
            ColorFabricsMenu(false, isVolant, true);
        }
        FabricUI.SetActive(true);

        // Determines which fabric groups are allowed for this menu type and whether it is a volant.
        var allowedFabricTypes = ProjectController.Instance.GetAllowedFabricKeys(menuType, isVolant);

        // Variable for resizing the content
        var newSize = 0f;

        // Goes over all fabric groups
        for (var i = 0; i < FabricObjects.Length; i++)
        {
            // Deactivates all fabric groups that are not allowed
            var isAllowed = false;

            // Compares each allowed key with the group object's name, which ColorFabricsMenu set
            // to the group key.
            for (var j = 0; j < allowedFabricTypes.Length; j++)
            {
                if (allowedFabricTypes[j] == FabricObjects[i].name)
                {
                    isAllowed = true;
                }
            }

            if (isAllowed)
            {
                FabricObjects[i].SetActive(true);
                // Each shown group adds its height plus 40 units of gap; for example two groups of
                // 1110 give 2300.
                newSize += FabricObjects[i].GetComponent<RectTransform>().sizeDelta.y + 40f;
            }
            else
            {
                FabricObjects[i].SetActive(false);
            }
        }

        // Resizes content
        FabricGroupParent.sizeDelta = new Vector2(FabricGroupParent.sizeDelta.x, newSize);
    }

    /// <summary>
    /// Builds the UI groups for the color or fabric catalog, sizes the scroll content and scrolls
    /// it to the top. isVolant is stored for fabrics; selectActual is not read here. Ends with
    /// RemoveTask, which pairs with the AddTask made by its caller.
    /// </summary>
    void ColorFabricsMenu(bool isColor, bool isVolant, bool selectActual)
    {
        isColorMenu = isColor;
        if (!isColor)
        {
            // For fabrics, old group objects are destroyed first; Destroy takes effect at the end
            // of the frame, so they still count as children during this call.
            FabricUI.SetActive(true);
            if (FabricGroupParent.childCount > 0)
            {
                isVolantFabricsMenu = isVolant;
                for (int c = FabricGroupParent.childCount - 1; c >= 0; c--)
                {
                    Destroy(FabricGroupParent.GetChild(c).gameObject);
                }
            }
            else
            {
                isVolantFabricsMenu = isVolant;
                for (int c = FabricGroupParent.childCount - 1; c >= 0; c--)
                {
                    Destroy(FabricGroupParent.GetChild(c).gameObject);
                }
            }
        }

        var types = 0;
        RectTransform groupParent = null;

        // Frees assets no longer referenced before new groups load their images.
        Resources.UnloadUnusedAssets();

        if (isColor)
        {
            // The color menu always builds three groups, from colorSet[0] to colorSet[2], so
            // colors.json must hold at least three sets.
            types = 3;
            groupParent = ColorGroupParent;
            Searcher.Instance.ResetColors();
        }
        else
        {
            types = AllFabrics.groups.Length;
            // Recreated with one slot per fabric group, so indexes match AllFabrics.groups.
            FabricObjects = new GameObject[types];
            groupParent = FabricGroupParent;
            // The Searcher is reset before the groups register and finished after them.
            Searcher.Instance.ResetFabrics();
        }
        // Starts from the color layout's spacing times the group count for both menus, then adds
        // each group's height.
        float newSize = ColorGroupParent.GetComponent<VerticalLayoutGroup>().spacing * types;

        // Each pass creates one group from the prefab under the chosen parent and resets its local
        // position and scale.
        for (int i = 0; i < types; i++)
        {
            RectTransform cfGroup = Instantiate(ColorFabricGroupPrefab, groupParent);
            cfGroup.localPosition = Vector3.zero;
            cfGroup.localScale = Vector3.one;
            int count = 0;
            if (isColor)
            {
                count = AllColors.colorSet[i].color.Length;
            }
            else
            {
                count = AllFabrics.groups[i].fabrics.Length;
                FabricObjects[i] = cfGroup.gameObject;
                // Set inside the loop, so an empty fabric list leaves it false.
                wasFabricsMenu = true;
            }

            float myNewSize = 0f;
            ColorFabricGroup cfGroupComponent = cfGroup.GetComponent<ColorFabricGroup>();
            if (isColor)
            {
                cfGroupComponent.SetColors(AllColors.colorSet[i].color, i, AllColors.colorSet[i]._id, cfGroup.gameObject);
                // Items sit two per row at 180 units a row, plus a 90-unit header; seven colors
                // give ceil(3.5) = 4 rows, 720 + 90 = 810.
                myNewSize = Mathf.Ceil(count * 0.5f) * 180;
                myNewSize += 90;
                cfGroup.name = AllColors.colorSet[i]._id;
            }
            else
            {
                // Passes the current menuType so the group knows which selection it serves; the
                // info key is the group key plus "Info".
                cfGroupComponent.SetFabrics(AllFabrics.groups[i], AllFabrics.groups[i].key, AllFabrics.groups[i].key + "Info", menuType, cfGroup.gameObject);
                myNewSize = Mathf.Ceil(count * 0.5f) * 180;
                // Fabric groups reserve 390 units beyond their rows; seven fabrics give 720 + 390
                // = 1110.
                myNewSize += 390;
                // CreateFabricsMenuCo matches this name against the allowed fabric keys.
                cfGroup.name = AllFabrics.groups[i].key;
            }
            cfGroup.sizeDelta = new Vector2(cfGroup.sizeDelta.x, myNewSize);
            newSize += myNewSize;
        }
        groupParent.sizeDelta = new Vector2(groupParent.sizeDelta.x, newSize);

        if (isColor)
        {
            // A normalized y of 1 is the top of a ScrollRect.
            ColorScroller.normalizedPosition = new Vector2(ColorScroller.normalizedPosition.x, 1);
            Searcher.Instance.FinishColors();
        }
        else
        {
            FabricScroller.normalizedPosition = new Vector2(FabricScroller.normalizedPosition.x, 1);
            Searcher.Instance.FinishFabrics();
        }
        ProjectController.Instance.RemoveTask();
    }

    /// <summary>
    /// Only shows the decor panel; the choice comes back through SelectDecor.
    /// </summary>
    public void CreateDecorMenu()
    {
        DecorUI.SetActive(true);
    }

    /// <summary>
    /// Stores the decor index in the terrazza add-ons and refreshes it; AddUndo runs before any
    /// field changes.
    /// </summary>
    public void SelectDecor(int index)
    {
        DecorUI.SetActive(false);

        ProjectController.Instance.AddUndo();
        ProjectController.Instance.actualProject.terrazza.addOns.decor.mat = index;
        // Any decor other than 0 ("None") turns the LED stripe off: type 0 and no roof selection.
        if (index != 0)
        {
            ProjectController.Instance.actualProject.terrazza.addOns.ledStripe.type = 0;
            ProjectController.Instance.actualProject.terrazza.addOns.ledStripe.roofSelected = false;
        }
        ProjectController.Instance.RefreshTerrazza(true);
    }

    /// <summary>
    /// Applies a decor to the decor materials: all three first return to the metal color, then each
    /// selected part takes decorColors[mat - 1]; mat 3 uses decorColors[2].
    /// </summary>
    public void SetDecor(Decor decor)
    {
        ResetDecorMaterials();

        // Mat 0 means no decor, so only the reset applies.
        if (decor.mat != 0)
        {
            if (decor.decorRoof.selected)
            {
                ProjectController.Instance.DecorRoofMaterial.color = decorColors[decor.mat - 1];
            }
            if (decor.decorSide.selected)
            {
                ProjectController.Instance.DecorSideMaterial.color = decorColors[decor.mat - 1];
            }
            if (decor.decorPillar.selected)
            {
                ProjectController.Instance.DecorPillarMaterial.color = decorColors[decor.mat - 1];
            }
        }
    }

    /// <summary>
    /// Copies the current metal color into the side, roof and pillar decor materials.
    /// </summary>
    public void ResetDecorMaterials()
    {
        ProjectController.Instance.DecorSideMaterial.color = ProjectController.Instance.MetalMaterial.color;
        ProjectController.Instance.DecorRoofMaterial.color = ProjectController.Instance.MetalMaterial.color;
        ProjectController.Instance.DecorPillarMaterial.color = ProjectController.Instance.MetalMaterial.color;
    }

    /// <summary>
    /// Expects an array holding the chosen FenveroColor at index 0 and an int at index 1; the
    /// menuType stored by the last CreateColorMenu decides what is colored.
    /// </summary>
    public void SelectColor(object[] colorObject)
    {
        ColorUI.SetActive(false);
        ProjectController.Instance.AddUndo();

        // Casts throw if the array shape differs.
        var fenveroColor = (FenveroColor)colorObject[0];
        var index = (int)colorObject[1];

        switch (menuType)
        {
            case 0:
                // Type 0 colors the frame metal in both the terrazza and the awning.
                ProjectController.Instance.MetalMaterial.color = GetColor(fenveroColor);

                if (ProjectController.Instance.isTerrazza)
                {
                    // Outside cat 2 (Trend) the decor materials follow the new metal color,
                    // because ResetDecorMaterials copies MetalMaterial.color, which was just set.
                    if (ProjectController.Instance.actualProject.terrazza.cat != 2)
                    {
                        ResetDecorMaterials();
                    }
                    ProjectController.Instance.actualProject.terrazza.color = fenveroColor;
                    ProjectController.Instance.RefreshTerrazza(true);
                }
                else
                {
                    ProjectController.Instance.actualProject.awning.color = fenveroColor;
                    ProjectController.Instance.RefreshAwning(true);
                }
                break;
            case 1:
                // Type 1 stores the window color of the home scene.
                ProjectController.Instance.actualProject.myHome.window = fenveroColor;
                ProjectController.Instance.RefreshMyHome(true);
                break;
            case 2:
                // Type 2 stores a separate color for the terrazza's fabric roof.
                ProjectController.Instance.actualProject.terrazza.shadowing.roof.color = fenveroColor;
                ProjectController.Instance.RefreshTerrazza(true);
                break;
        }

    }

    /// <summary>
    /// Expects [fabric, fabric group, main texture, side texture or null]; the last fabric menuType
    /// picks which materials and project fields receive it.
    /// </summary>
    public void SelectFabric(object[] fabricObject)
    {
        FabricUI.SetActive(false);
        ProjectController.Instance.AddUndo();

        FenveroFabric fenveroFabric = (FenveroFabric )fabricObject[0];

        FabricGroup fabricGroup = (FabricGroup)fabricObject[1];

        Texture mainTexture = (Texture)fabricObject[2];

        Texture sideTexture = (Texture)fabricObject[3];

        // Set from the chosen group's key on every selection.
        rotateOnVerticals = groupsToRotate.Contains(fabricGroup.key);

        switch (menuType)
        {
            // Standard fabric: the main fabric material and the volant mask share one texture.
            case 0:
                {
                    ProjectController.Instance.actualFabricPath = fabricGroup.path;
                    ProjectController.Instance.FabricMaterials[0].mainTexture = mainTexture;
                    ProjectController.Instance.VolantMaskMaterials[0].mainTexture = mainTexture;
                    if (ProjectController.Instance.isTerrazza)
                    {
                        ProjectController.Instance.actualProject.terrazza.shadowing.roof.fabric = fenveroFabric.name;
                        ProjectController.Instance.actualProject.terrazza.shadowing.roof.tiling = fenveroFabric.tile;
                        ProjectController.Instance.RefreshTerrazza(true);
                    }
                    else
                    {
                        ProjectController.Instance.actualProject.awning.fabric = fenveroFabric.name;
                        ProjectController.Instance.actualProject.awning.tiling = fenveroFabric.tile;
                        ProjectController.Instance.RefreshAwning(true);
                    }
                }
                break;
            // Volant or vertical fabric: the front and all vertical materials take the main
            // texture.
            case 1:
                {
                    ProjectController.Instance.actualVolantPath = fabricGroup.path;
                    ProjectController.Instance.PlusFrontMaterials[0].mainTexture = mainTexture;
                    for (int i = 0; i < ProjectController.Instance.VerticalMaterials.Length; i++)
                    {
                        ProjectController.Instance.VerticalMaterials[i].mainTexture = mainTexture;
                    }

                    // The back side uses the side texture when there is one, otherwise the main
                    // texture again.
                    if (sideTexture != null)
                    {
                        ProjectController.Instance.PlusBackMaterials[0].mainTexture = sideTexture;
                    }
                    else
                    {
                        ProjectController.Instance.PlusBackMaterials[0].mainTexture = mainTexture;
                    }

                    if (ProjectController.Instance.isTerrazza)
                    {
                        // Terrazza cat 3 also stores the fabric in the volant add-on; the vertical
                        // fabric is stored for every terrazza.
                        if (ProjectController.Instance.actualProject.terrazza.cat == 3)
                        {
                            ProjectController.Instance.actualProject.terrazza.addOns.volant.fabric = fenveroFabric.name;
                            ProjectController.Instance.actualProject.terrazza.addOns.volant.tiling = fenveroFabric.tile;
                        }
                        ProjectController.Instance.actualProject.terrazza.shadowing.verticalFabric.fabric = fenveroFabric.name;
                        ProjectController.Instance.actualProject.terrazza.shadowing.verticalFabric.tiling = fenveroFabric.tile;
                        ProjectController.Instance.RefreshTerrazza(true);
                    }
                    else
                    {
                        ProjectController.Instance.actualProject.awning.volant.fabric = fenveroFabric.name;
                        ProjectController.Instance.actualProject.awning.volant.tiling = fenveroFabric.tile;
                        ProjectController.Instance.RefreshAwning(true);
                    }
                }
                break;
            // Type 2 writes the sub fabric, type 3 below the top fabric; both update
            // actualFabricPath.
            case 2:
                {
                    ProjectController.Instance.actualFabricPath = fabricGroup.path;
                    for (var i = 0; i < ProjectController.Instance.SubMaterials.Length; i++)
                    {
                        ProjectController.Instance.SubMaterials[i].mainTexture = mainTexture;
                    }

                    ProjectController.Instance.actualProject.terrazza.shadowing.subFabric.fabric = fenveroFabric.name;
                    ProjectController.Instance.actualProject.terrazza.shadowing.subFabric.tiling = fenveroFabric.tile;

                    ProjectController.Instance.RefreshTerrazza(true);
                }
                break;
            case 3:
                {
                    ProjectController.Instance.actualFabricPath = fabricGroup.path;
                    for (var i = 0; i < ProjectController.Instance.TopMaterials.Length; i++)
                    {
                        ProjectController.Instance.TopMaterials[i].mainTexture = mainTexture;
                    }

                    ProjectController.Instance.actualProject.terrazza.shadowing.topFabric.fabric = fenveroFabric.name;
                    ProjectController.Instance.actualProject.terrazza.shadowing.topFabric.tiling = fenveroFabric.tile;

                    ProjectController.Instance.RefreshTerrazza(true);
                }
                break;
        }
    }

    public void GetTexture(string fabricGroupPath, string fileName, Material[] materials = null, RawImage rawImage = null)
    {
        Texture texture = Resources.Load("fabrics/" + fabricGroupPath + "/" + fileName, typeof(Texture)) as Texture;
        if (materials != null)
        {
            for (int i = 0; i < materials.Length; i++)
            {
                materials[i].mainTexture = texture;
            }
        }
        else
        {
            if (rawImage)
            {
                rawImage.texture = texture;
            }

        }
    }

    /// <summary>
    /// Downloads image bytes through AsyncLoader and applies them the same way as GetTexture:
    /// materials first, otherwise the raw image.
    /// </summary>
    IEnumerator LoadTexture(string url, Material[] materials, RawImage rawImage)
    {
        yield return AsyncLoader.GetBytesAsync(
            url,
            "GET",
            (returnData) =>
            {
                // A null result leaves every target untouched.
                if (returnData != null)
                {
                    // Starts as 16 by 16; LoadImage resizes it to the decoded image, and trilinear
                    // filtering blends across the mipmaps.
                    Texture2D texture = new Texture2D(16, 16, TextureFormat.RGBA32, 4, false);
                    texture.filterMode = FilterMode.Trilinear;
                    ImageConversion.LoadImage(texture, returnData);
                    if (materials != null)
                    {
                        for (int i = 0; i < materials.Length; i++)
                        {
                            materials[i].mainTexture = texture;
                        }
                    }
                    else
                    {
                        if (rawImage)
                        {
                            rawImage.texture = texture;
                        }
                    }
                }
            });
    }

    /// <summary>
    /// Each pass overwrites rotateOnVerticals, so only the last group's key decides it; an empty
    /// array leaves it unchanged.
    /// </summary>
    private void CheckRotateOnVerticals(FabricGroup[] fabricGroups)
    {
        for (int i = 0; i < fabricGroups.Length; i++)
        {
            if (fabricGroups[i].key == "my_collections")
            {
                rotateOnVerticals = true;
            }
            else if (fabricGroups[i].key == "modern_basics_blue")
            {
                rotateOnVerticals = true;
            }
            else
            {
                rotateOnVerticals = false;
            }
        }
    }

    /// <summary>
    /// Channel values from 0 to 255 become Unity's 0 to 1 range; r = 128 gives about 0.502. Alpha
    /// is 1.
    /// </summary>
    public Color GetColor(FenveroColor fenveroColor)
    {
        float r = fenveroColor.r / 255f;
        float g = fenveroColor.g / 255f;
        float b = fenveroColor.b / 255f;
        return new Color(r, g, b);
    }
    /// <summary>
    /// Returns the path of the group that holds a fabric with this name, or "" if none does. break
    /// leaves only the inner loop, so if several groups hold the name, the last one wins.
    /// </summary>
    public string GetFabricGroupPath(string textureName)
    {
        string path = "";
        for (var i = 0; i < AllFabrics.groups.Length; i++)
        {
            for (var j = 0; j < AllFabrics.groups[i].fabrics.Length; j++)
            {
                if (AllFabrics.groups[i].fabrics[j].name == textureName)
                {
                    path = AllFabrics.groups[i].path;
                    break;
                }
            }
        }
        return path;
    }
    /// <summary>
    /// Same search as GetFabricGroupPath, returning the group itself or null.
    /// </summary>
    FabricGroup GetFabricGroup(string textureName)
    {
        FabricGroup fabricGroup = null;
        for (var i = 0; i < AllFabrics.groups.Length; i++)
        {
            for (var j = 0; j < AllFabrics.groups[i].fabrics.Length; j++)
            {
                if (AllFabrics.groups[i].fabrics[j].name == textureName)
                {
                    fabricGroup = AllFabrics.groups[i];
                    break;
                }
            }
        }
        return fabricGroup;
    }

    /// <summary>
    /// Same search, returning the fabric entry or null when no group contains the name.
    /// </summary>
    FenveroFabric GetFabric(string textureName)
    {
        FenveroFabric fenveroFabric = null;
        for (var i = 0; i < AllFabrics.groups.Length; i++)
        {
            for (var j = 0; j < AllFabrics.groups[i].fabrics.Length; j++)
            {
                if (AllFabrics.groups[i].fabrics[j].name == textureName)
                {
                    fenveroFabric = AllFabrics.groups[i].fabrics[j];
                    break;
                }
            }
        }
        return fenveroFabric;
    }

    /// <summary>
    /// Points actualFabricPath at fabricPath and loads the main texture; the optional plus path
    /// loads the volant front and back textures.
    /// </summary>
    public void LoadOnProjectStart(string fabricPath, string fabricFile, Material[] fabricMaterials, string plusPath = null, string plusFrontFile = null, Material[] plusFrontMaterials = null, string plusBackFile = null, Material[] plusBackMaterials = null)
    {
        ProjectController.Instance.actualFabricPath = fabricPath;
        GetTexture(fabricPath, fabricFile, fabricMaterials);
        // Only awnings also copy the fabric onto the volant mask.
        if(!ProjectController.Instance.isTerrazza)
        GetTexture(fabricPath, fabricFile, ProjectController.Instance.VolantMaskMaterials);
        // The plus textures load only when a plus path is given.
        if (!string.IsNullOrEmpty(plusPath))
        {
            ProjectController.Instance.actualVolantPath = plusPath;
            GetTexture(plusPath, plusFrontFile, plusFrontMaterials);
            GetTexture(plusPath, plusBackFile, plusBackMaterials);
        }
    }

    /// <summary>
    /// Resolves the awning's fabric names to group paths and file names, then loads them into
    /// ProjectController's fabric, plus front and plus back materials.
    /// </summary>
    public void LoadOnProjectStart(Awning awning)
    {
        string path = GetFabricGroupPath(awning.fabric);
        string file = GetFabric(awning.fabric).front;
        string plusPath = null;
        string plusFrontFile = "";
        string plusBackFile = "";
        if(awning.volant.plus)
        {
            plusPath = GetFabricGroupPath(awning.volant.fabric);
            var fabric = GetFabric(awning.volant.fabric);
            plusFrontFile = fabric.front;
            // A fabric with no back file uses its front file on both sides.
            if(!string.IsNullOrEmpty(fabric.back))
            {
                plusBackFile = fabric.back;
            }
            else
            {
                plusBackFile = plusFrontFile;
            }
        }
        LoadOnProjectStart(path, file, ProjectController.Instance.FabricMaterials, plusPath, plusFrontFile, ProjectController.Instance.PlusFrontMaterials, plusBackFile, ProjectController.Instance.PlusBackMaterials);
        // Copied again after loading so the mask always shows the main fabric.
        ProjectController.Instance.VolantMaskMaterials[0].mainTexture = ProjectController.Instance.FabricMaterials[0].mainTexture;
    }

    /// <summary>
    /// Loads each shadowing part present in a saved terrazza; each call sets actualFabricPath, so
    /// the last part loaded decides its value.
    /// </summary>
    public void LoadOnProjectStart(Terrazza terrazza)
    {
        if(terrazza.shadowing != null)
        {
            string path = "";
            string file = "";

            // Either verticals or a PV combination need the vertical fabric.
            if (terrazza.shadowing.verticals != null || terrazza.shadowing.pvCombi != null)
            {
                path = GetFabricGroupPath(terrazza.shadowing.verticalFabric.fabric);
                file = GetFabric(terrazza.shadowing.verticalFabric.fabric).front;
                LoadOnProjectStart(path, file, ProjectController.Instance.VerticalMaterials);
            }

            if (terrazza.shadowing.tops != null)
            {
                path = GetFabricGroupPath(terrazza.shadowing.topFabric.fabric);
                file = GetFabric(terrazza.shadowing.topFabric.fabric).front;
                LoadOnProjectStart(path, file, ProjectController.Instance.TopMaterials);
            }

            if (terrazza.shadowing.subs != null)
            {
                path = GetFabricGroupPath(terrazza.shadowing.subFabric.fabric);
                file = GetFabric(terrazza.shadowing.subFabric.fabric).front;
                LoadOnProjectStart(path, file, ProjectController.Instance.SubMaterials);
            }

            // Only cat 3 has a fabric roof loaded into the main fabric materials.
            if(terrazza.cat == 3)
            {
                path = GetFabricGroupPath(terrazza.shadowing.roof.fabric);
                file = GetFabric(terrazza.shadowing.roof.fabric).front;
                LoadOnProjectStart(path, file, ProjectController.Instance.FabricMaterials);
            }
        }
    }

    /// <summary>
    /// Removes "0x" and "#", then reads two hex digits each for red, green and blue; only an
    /// eight-digit string adds alpha, otherwise alpha is 255. "FF8000" gives (255, 128, 0, 255).
    /// Strings shorter than six digits make Substring throw.
    /// </summary>
    public Color HexToColor(string hex)
    {
        hex = hex.Replace("0x", "");
        hex = hex.Replace("#", "");
        byte a = 255;
        byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        if (hex.Length == 8)
        {
            a = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
        }
        // Color32 converts to Color by dividing each byte by 255.
        return new Color32(r, g, b, a);
    }

    /// <summary>
    /// Type 0 targets the volant mask material with a factor of 17.
    /// </summary>
    public void SetTiling(int type, int x, int y)
    {
        Material selectedMaterial = null;
        int tiling = 4;
        if (type == 0)
        {
            selectedMaterial = ProjectController.Instance.VolantMaskMaterials[0];
            tiling = 17;
        }
        SetTiling(selectedMaterial, tiling, x, y);
    }

    public void SetTiling(Material material, int tiling, int x, int y)
    {
        // Scale is size times factor times 0.001; x = 3000, y = 2500 with factor 17 gives (51,
        // 42.5).
        material.SetTextureScale("_MainTex", new Vector2((x * tiling), (y * tiling)) * 0.001f);
    }
}
