/*
 * Holds the inspector-assigned prefabs, icons, UI references and size limits for the terrazza
 * configurator, and keeps one live controller reachable through the static Instance field. Awake
 * registers the first controller and destroys any later one; quitting the application clears the
 * reference.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class TerrazzaController : MonoBehaviour
{
    public Terrazzas actualTerrazzas;

    public Terrazza[] Terrazzas;
    public Transform[] TerrazzaPrefabs;
    public Transform[] PergolaPrefabs;
    public Transform[] SempraPrefabs;
    public Transform[] PurePrefabs;
    [Space(20)]
    public Sprite[] TerrazzaGroupIcons;
    public Sprite[] TerrazzaIcons;
    public Sprite[] SempraGroupIcons;
    public Sprite[] SempraIcons;
    public Sprite[] PureGroupIcons;
    public Sprite[] PureIcons;
    [Space(20)]
    public ScrollRect ProductScroller;
    public RectTransform GroupParent;
    public RectTransform GroupPrefab;
    [HideInInspector] public Transform terrazzaModel;
    [Space(20)]
    public GameObject ProductsUI;
    public PillarInspector PillarInspectorScript;
    const int terrazzaCount = 12;
    const int minWidth = 2000;
    const int defaultHeight = 2500;
    const int pureCount = 1;
    const int wallMaxHeightFront = 1900;
    const int wallMaxHeightSide = 4000;
    const int minFrontOffset = 300;
    PillarSet defaultPillarSet;
    FabricModel defaultVerticalFabric;
    FenveroColor defaultColor;
    ProductModel originaleModel;
    TerrazzaRoof noRoof;
    Led defaultLedDesign;
    FabricModel defaultTopFabric;
    FabricModel defaultSubFabric;
    LedStripe noLedStripe;
    UBE singleFrontUBE;
    UBE doubleFrontUBE;

    void Awake()
    {
        if(Instance != null && Instance != this)
        {
            // A duplicate controller removes its whole GameObject, not just this component, so
            // anything else attached to that object goes with it.
            Destroy(gameObject);
            // Returning here skips the assignment below, so Instance keeps pointing at the first
            // controller.
            return;
        }

        Instance = this;
    }

    void OnApplicationQuit()
    {
        // Clearing on quit stops the static field from holding a destroyed component.
        Instance = null;
    }

    public static TerrazzaController Instance;
}
