/*
 * Drives the home backdrop around the configured product. It shows or hides the backdrop, applies
 * the stored wall, ground, window and sun settings to shared materials and lights, lays out a row
 * of building systems sized from the terrace or awning dimensions, and manages placed decorations.
 * Settings live in ProjectController.Instance.actualProject.myHome. Menu handlers record an undo
 * step, write there and ask the project controller to refresh, while Set reads the settings back
 * into the scene. Decorations are loaded from the project once per Reset and written back by
 * SaveDecos after every add or delete.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MyHomeController : MonoBehaviour
{
    public GameObject MyHomeObjects;
    public Transform DecoObjectsParent;
    public Transform[] DecoObjects;
    public Texture[] DecoIcons;
    public Transform DecoHandlerPrefab;

    public TextureGroup[] WallTextures;
    public TextureGroup[] GroundTextures;
    public Material BuildingWallMaterial;
    public Material GroundMaterial;
    public Material WindowMaterial;

    [Space(20)]
    public Transform SunTransform;
    public Light SunLight;
    public Color AmbientDay;
    public Color AmbientNight;

    [Space(20)]
    public BuildingSystem[] BuildingSystems;
    public Transform BuildingRoot;

    [Space(20)]
    public SelectMenu WallGroundUI;
    public GameObject DecoUI;
    public RectTransform DecoParent;
    public RectTransform DecoPrefab;

    [Space(20)]
    public Camera MainEye;
    /// <summary>
    /// Each row holds the same two labels in another language.
    /// </summary>
    [HideInInspector]
    public readonly string[][] WallOptions = new string[4][]
    {
        new string[] { "Door/Window", "Slidedoor"},
        new string[] { "Tür/Fenster", "Schiebetür"},
        new string[] { "Porte/Fenêtrer", "Porte Glissante" },
        new string[] { "Deur/Venster", "Schuifdeur" }
    };
    private readonly string wallKey = "chooseColor";
    private readonly string groundKey = "chooseColor";

    /// <summary>
    /// Width in scene units above which a single span is split into two equal building systems: a
    /// stored width of 10000 scales to 10 units, exceeds 8, and becomes two 5-unit halves.
    /// </summary>
    private readonly float maxSegmentWidth = 8;

    /// <summary>
    /// isMyHome tracks whether the backdrop is shown. wasActive records that saved decorations were
    /// already instantiated since the last Reset.
    /// </summary>
    private bool isMyHome;
    private bool wasActive;

    public static MyHomeController Instance;

    /// <summary>
    /// Keeps one instance: a second controller destroys its own GameObject, and OnApplicationQuit
    /// clears the static reference.
    /// </summary>
    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
    }
    private void OnApplicationQuit()
    {
        Instance = null;
    }


    // Matchable Objects
    private List<DecoHandler> actualDecoHandlers = new List<DecoHandler>();
    /// <summary>
    /// Parallel lists: each decoration is added here just before InstantiateDeco appends its
    /// handler, so one index refers to both, which Delete relies on.
    /// </summary>
    private List<Decoration> actualDecos = new List<Decoration>();


    private void Start()
    {
        Reset();
    }

    /// <summary>
    /// Destroys children from last to first. Clearing wasActive makes the next On or Switch reload
    /// decorations from the project.
    /// </summary>
    public void Reset()
    {
        isMyHome = false;
        wasActive = false;
        MyHomeObjects.SetActive(false);

        int amount = DecoObjectsParent.childCount;
        for (int i = amount - 1; i >= 0; i--)
        {
            Destroy(DecoObjectsParent.GetChild(i).gameObject);
        }

        actualDecoHandlers.Clear();
        actualDecos.Clear();
    }

    /// <summary>
    /// Always shows the backdrop, whereas Switch toggles it. Both then drop active handles, load
    /// saved decorations if not yet done, and reapply stored settings without resetting them.
    /// </summary>
    public void On()
    {
        isMyHome = true;
        MyHomeObjects.SetActive(isMyHome);
        DeactivateHandlers();
        CheckDecos();
        Set(false);
        QualityManager.Instance.RefreshReflection();
    }

    public void Switch()
    {
        isMyHome = !isMyHome;
        MyHomeObjects.SetActive(isMyHome);
        DeactivateHandlers();
        CheckDecos();
        Set(false);
        QualityManager.Instance.RefreshReflection();
    }

    /// <summary>
    /// A null decos array means nothing was saved; the body runs only once between Resets.
    /// </summary>
    private void CheckDecos()
    {
        if (!wasActive)
        {
            if (ProjectController.Instance.actualProject.myHome.decos != null)
            {
                for (int i = 0; i < ProjectController.Instance.actualProject.myHome.decos.Length; i++)
                {
                    Decoration deco = ProjectController.Instance.actualProject.myHome.decos[i];
                    actualDecos.Add(deco);
                    InstantiateDeco(deco);
                }
            }
            wasActive = true;
        }
    }

    /// <summary>
    /// The stored value is rounded up, so an angle of 12.3 is saved as 13.
    /// </summary>
    public void SunDirection(float angle)
    {
        DeactivateHandlers();
        SunTransform.localEulerAngles = Vector3.up * angle;
        ProjectController.Instance.actualProject.myHome.sunDir = Mathf.CeilToInt(angle);
        QualityManager.Instance.RefreshReflection();
    }
    /// <summary>
    /// Intensity acts as a blend factor: at 0.5 the ambient light is halfway between AmbientNight
    /// and AmbientDay, and the camera and probe backgrounds are halfway between black and
    /// AmbientDay.
    /// </summary>
    public void SunIntensity(float intensity)
    {
        DeactivateHandlers();
        SunLight.intensity = intensity;
        ProjectController.Instance.actualProject.myHome.sunInt = intensity;
        RenderSettings.ambientLight = Color.Lerp(AmbientNight, AmbientDay, intensity);
        MainEye.backgroundColor = QualityManager.Instance.Probe.backgroundColor = Color.Lerp(Color.black, AmbientDay, intensity);
        QualityManager.Instance.SetBloom(true);
        QualityManager.Instance.RefreshReflection();
    }


    public void SwitchWall(int type)
    {
        DeactivateHandlers();
        ProjectController.Instance.AddUndo();
        ProjectController.Instance.actualProject.myHome.type = type;
        ProjectController.Instance.RefreshMyHome(true);
    }


    public void CreateWallMenu()
    {
        DeactivateHandlers();
        WallGroundUI.gameObject.SetActive(true);
        WallGroundUI.Set(wallKey, WallTextures, true);
    }
    public void CreateGroundMenu()
    {
        DeactivateHandlers();
        WallGroundUI.gameObject.SetActive(true);
        WallGroundUI.Set(groundKey, GroundTextures, false);
    }

    /// <summary>
    /// Buttons are built only on the first call; later calls reuse the existing children.
    /// </summary>
    public void CreateDecoMenu()
    {
        DeactivateHandlers();

        DecoUI.SetActive(true);
        QualityManager.Instance.SetBloom(false);
        if (DecoParent.childCount > 0)
        {
            return;
        }
        for (int i = 0; i < DecoObjects.Length; i++)
        {
            RectTransform buttonObject = Instantiate(DecoPrefab, DecoParent);
            buttonObject.localPosition = Vector3.zero;
            buttonObject.localScale = Vector3.one;

            AddDecoButton decoButton = buttonObject.GetComponent<AddDecoButton>();
            decoButton.Set(i);
        }

        // Height is the decoration count halved and rounded up, times 180, plus 40: for 5
        // decorations, ceil(2.5) = 3 gives 580.
        DecoParent.sizeDelta = new Vector2(DecoParent.sizeDelta.x, Mathf.Ceil(DecoObjects.Length * 0.5f) * 180 + 40);
    }

    /// <summary>
    /// The stored position (4000, 0, 0) becomes 4 units along x once InstantiateDeco scales it by
    /// 0.001.
    /// </summary>
    public void AddDeco(int index)
    {
        DecoUI.SetActive(false);
        DeactivateHandlers();

        Decoration deco = new Decoration()
        {
            type = index,
            pos = new Vector3Int(4000, 0, 0),
            scale = 1000,
            angle = 0
        };
        actualDecos.Add(deco);
        InstantiateDeco(deco);
        SaveDecos();

        QualityManager.Instance.SetBloom(false);
    }

    /// <summary>
    /// type must be a valid index into DecoObjects. The new handler starts active.
    /// </summary>
    private void InstantiateDeco(Decoration decoration)
    {
        Transform decoObject = Instantiate(DecoHandlerPrefab, DecoObjectsParent);
        decoObject.localScale = Vector3.one;
        decoObject.localEulerAngles = Vector3.zero;
        decoObject.position = (Vector3)decoration.pos * 0.001f;
        DecoHandler decoHandler = decoObject.GetComponent<DecoHandler>();
        actualDecoHandlers.Add(decoHandler);
        decoHandler.Set(decoration, DecoObjects[decoration.type]);

        decoHandler.Activate(true);
    }

    /// <summary>
    /// Most user actions call this first, so no decoration handle stays active.
    /// </summary>
    public void DeactivateHandlers()
    {
        for (int i = 0; i < actualDecoHandlers.Count; i++)
        {
            actualDecoHandlers[i].Activate(false);
        }
    }

    /// <summary>
    /// Removes the entry at the same index from both lists and destroys the handler's object before
    /// saving.
    /// </summary>
    public void Delete(Decoration decoration)
    {
        int index = actualDecos.IndexOf(decoration);
        actualDecos.RemoveAt(index);
        Destroy(actualDecoHandlers[index].gameObject);
        actualDecoHandlers.RemoveAt(index);
        SaveDecos();
    }

    public void ClearDecos()
    {
        actualDecos.Clear();
        actualDecoHandlers.Clear();
    }


    /// <summary>
    /// With true, stored settings are first replaced by defaults. The hide flag is decided before
    /// the textures and building are applied, and ShowBuilding runs after Building so it acts on
    /// the newly set systems.
    /// </summary>
    public void Set(bool newMyHome)
    {
        if (newMyHome)
        {
            ProjectController.Instance.actualProject.myHome = new MyHome()
            {
                wall = 0,
                wallGroup = 0,
                type = 1,

                ground = 1,
                groundGroup = 2,

                window = new FenveroColor()
                {
                    name = "029/70786",
                    r = 150,
                    g = 150,
                    b = 150
                },
                decos = null,

                sunDir = 0,
                sunInt = 1,
                hide = new BoolValue()
                {
                    available = false,
                    selected = false
                }
            };
        }

        // The hide option is only switched on here, for terrace projects with category 4; only a
        // new default MyHome resets it to false.
        if (ProjectController.Instance.isTerrazza && ProjectController.Instance.actualProject.terrazza.cat == 4)
        {
            ProjectController.Instance.actualProject.myHome.hide.available = true;
        }

        // wallGroup and groundGroup select a texture group and wall or ground a texture inside it;
        // both must be in range.
        MyHome home = ProjectController.Instance.actualProject.myHome;

        // Walls
        Texture texture = WallTextures[home.wallGroup].textures[home.wall];
        BuildingWallMaterial.SetTexture("_MainTex", texture);

        // Ground
        texture = GroundTextures[home.groundGroup].textures[home.ground];
        GroundMaterial.SetTexture("_MainTex", texture);
        GroundMaterial.SetTexture("_TopMainTex", texture);

        // Window
        WindowMaterial.color = ColorFabricController.Instance.GetColor(home.window);

        // Sun
        SunDirection(ProjectController.Instance.actualProject.myHome.sunDir);
        // Both calls also write their values back into myHome, and SunIntensity re-enables bloom.
        SunIntensity(ProjectController.Instance.actualProject.myHome.sunInt);
        

        // Building
        Building();

        // Check
        if (home.hide.available)
        {
            for (int i = 0; i < BuildingSystems.Length; i++)
            {
                BuildingSystems[i].ShowBuilding(home.hide.selected);
            }
        }
    }

    /// <summary>
    /// Lays out BuildingSystems as a row. Index 0 gets width 3 at offset -3, the middle entries are
    /// segments, and the last entry gets width 3 at the summed segment width. The fifth argument
    /// carries the running sum of earlier widths.
    /// </summary>
    public void Building()
    {
        // Switches every middle segment off first, so only those set below are on.
        for (int i = 1; i < BuildingSystems.Length - 1; i++)
        {
            BuildingSystems[i].Set(false, 3, 3, 3, 0, false, 1);
        }

        int bldgType = ProjectController.Instance.actualProject.myHome.type;
        if (ProjectController.Instance.isTerrazza)
        {
            Terrazza terrazza = ProjectController.Instance.actualProject.terrazza;
            // Load max depth
            float maxDepth = 0;
            // Uses the largest depth in scene units, starting from 0: depths of 2500 and 3000 give
            // 3.
            for (int i = 0; i < terrazza.depths.Length; i++)
            {
                maxDepth = Mathf.Max(maxDepth, terrazza.depths[i].vector.z * 0.001f);
            }
            // Depth Column (Behind)
            BuildingSystems[0].Set(true, 3, terrazza.bldgWalls[0].vector.z * 0.001f, maxDepth, -3, false, 1);


            // Calculate width
            float width = 0;
            float height = 0;
            if (terrazza.widths.Length == 1)
            {
                // Only 1 segment therefore update
                if (terrazza.widths[0].vector.z * 0.001f > maxSegmentWidth)
                {
                    // Segment is too large -> 2 Parts
                    width = terrazza.widths[0].vector.z * 0.001f;
                    // Only the second half gets the chosen building type; the first uses type 1.
                    // The width stays at the full span, so the back column sits after both halves.
                    float partSize = width * 0.5f;

                    // 1 or 2 segments necessary
                    height = terrazza.bldgWalls[0].vector.z * 0.001f;
                    BuildingSystems[1].Set(true, partSize, height, maxDepth, 0, isMyHome, 1);
                    BuildingSystems[2].Set(true, partSize, height, maxDepth, partSize, isMyHome, bldgType);
                    
                }
                else
                {
                    // Just Deck Segment
                    for (int i = 1; i < BuildingSystems.Length - 1; i++)
                    {
                        if (terrazza.widths.Length >= i)
                        {
                            height = terrazza.bldgWalls[i - 1].vector.z * 0.001f;
                            BuildingSystems[i].Set(true, terrazza.widths[i - 1].vector.z * 0.001f, height, maxDepth, width, isMyHome, bldgType);
                            width += terrazza.widths[i - 1].vector.z * 0.001f;
                        }
                    }
                }
            }
            else
            {
                // More than one segment
                for (int i = 1; i < BuildingSystems.Length - 1; i++)
                {
                    // Each middle system takes the previous width entry at the sum of the earlier
                    // widths: widths 3000 and 4000 give segments of 3 and 4 at offsets 0 and 3,
                    // total 7. Widths beyond the available middle systems are ignored.
                    if (terrazza.widths.Length >= i)
                    {
                        height = terrazza.bldgWalls[i - 1].vector.z * 0.001f;
                        BuildingSystems[i].Set(true, terrazza.widths[i - 1].vector.z * 0.001f, height, maxDepth, width, isMyHome, bldgType);
                        width += terrazza.widths[i - 1].vector.z * 0.001f;
                    }
                }
            }

            // BackColumn
            BuildingSystems[BuildingSystems.Length - 1].Set(true, 3, height, maxDepth, width, false, 1);

            // Centers the row: a total width of 7 moves the root to -3.5 along forward. The back
            // column uses the height of the last segment set.
            BuildingRoot.localPosition = Vector3.forward * width * -0.5f;
        }
        else
        {
            // For awnings the extension is passed as the depth of every system, and the height is
            // 0.
            Awning awning = ProjectController.Instance.actualProject.awning;
            float width = awning.ext.z * 0.001f;

            // Depth Column (Behind)
            BuildingSystems[0].Set(true, 3, 0, width, -3, isMyHome, 1);

            // Building Segment
            if (awning.width.z * 0.001f < maxSegmentWidth)
            {
                BuildingSystems[1].Set(true, awning.width.z * 0.001f, 0, width, 0, isMyHome, bldgType);
            }
            else
            {
                // 0.0005 is half the 0.001 scale, so a stored width of 9000 gives two 4.5-unit
                // halves at offsets 0 and 4.5.
                float widthHalf = awning.width.z * 0.0005f;
                BuildingSystems[1].Set(true, widthHalf, 0, width, 0, isMyHome, bldgType);
                BuildingSystems[2].Set(true, widthHalf, 0, width, widthHalf, isMyHome, bldgType);
            }

            // BackColumn
            BuildingSystems[BuildingSystems.Length - 1].Set(true, 3, 0, width, awning.width.z * 0.001f, isMyHome, 1);

            BuildingRoot.localPosition = Vector3.forward * awning.width.z * -0.5f * 0.001f;
        }
    }


    /// <summary>
    /// An empty list is stored as null, matching the null check in CheckDecos.
    /// </summary>
    public void SaveDecos()
    {
        ProjectController.Instance.AddUndo();
        if (actualDecos.Count > 0)
        {
            ProjectController.Instance.actualProject.myHome.decos = actualDecos.ToArray();
        }
        else
        {
            ProjectController.Instance.actualProject.myHome.decos = null;
        }
    }


    public void SelectWall(int group, int index)
    {
        ProjectController.Instance.AddUndo();
        WallGroundUI.gameObject.SetActive(false);
        ProjectController.Instance.actualProject.myHome.wall = index;
        ProjectController.Instance.actualProject.myHome.wallGroup = group;
        ProjectController.Instance.RefreshMyHome(true);
    }
    public void SelectGround(int group, int index)
    {
        ProjectController.Instance.AddUndo();
        WallGroundUI.gameObject.SetActive(false);
        ProjectController.Instance.actualProject.myHome.ground = index;
        ProjectController.Instance.actualProject.myHome.groundGroup = group;
        ProjectController.Instance.RefreshMyHome(true);
    }
}
