// The main scene the scripts expect, built in code (engine scene files are not written): one
// object per scene-level script; every serialized reference filled with the scene's own
// controller or a blank placeholder of its type; what the code assumes beyond that (array
// lengths, prefabs, components and children it looks up) comes from the table below.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Builds the main scene from code and fills every component's serialized fields by reflection,
/// using the word rows of Table and Shared. Load must run before Get, Value or FindType lookups
/// that depend on instances. All state here is static and reset by each Load, except the type and
/// field caches at the end. Rows set with "=" are kept in scoped only while the object that names
/// them is being built.
/// </summary>
public static class Scene
{
    // scene-level scripts, in the order Unity's script execution order would wake them
    static readonly Type[] Controllers =
    {
        typeof(ProjectController), typeof(CoroutineHandler), typeof(LanguageController), typeof(ColorFabricController),
        typeof(QualityManager), typeof(MyHomeController), typeof(PictureComposer), typeof(VolantController),
        typeof(ShadowingController), typeof(TerrazzaController), typeof(UbeController), typeof(PillarInspector),
        typeof(Searcher), typeof(AwningsController), typeof(Awnings), typeof(AwningInspector), typeof(TerrazzaInspector),
        typeof(UbeInspector), typeof(ShadowingInspector), typeof(MyHomeInspector), typeof(MenuSwitcher), typeof(MenuSlider),
        typeof(Sharing), typeof(ExportInfo), typeof(PictureCam), typeof(PictureThis), typeof(ClickObject),
        typeof(LoginManager), typeof(PartnerSearch), typeof(Carousel), typeof(Intro), typeof(AppLaunch),
        typeof(CheckSreenResolution), typeof(TabInput), typeof(Spin), typeof(LookAtMe), typeof(HomeDistributor),
        typeof(CanvasSampleOpenFileImage), typeof(CanvasSampleOpenFileText), typeof(CanvasSampleOpenFileTextMultiple),
        typeof(ToggleGraphic), typeof(UnityEngine.EventSystems.EventSystem),
    };

    // Type.field -> words: a number is an array length, "prefab" builds an asset outside the scene,
    // "@Name" points at a shared object, a type name adds that component, "inactive" starts it off.
    // A type name alone as the key applies to every placeholder carrying that component.
    // "up" points at the nearest object from the owner up its parents with that type, "none" leaves
    // it empty, "Type.field=a,b" sets that row for the placeholder's own parts; "Type.field[i]" adds
    // words to one array element; a row on a number or bool field sets its value.
    // "mask:N" gives a LayerMask field its bits; "sphere:R" adds a ground collider (see Build);
    // "field:F" points at the object of the owner's earlier field F (see Make); "lazy" builds a prefab
    // on its first Instantiate.
    static readonly Dictionary<string, string> Table = new Dictionary<string, string>
    {
        ["Button"] = "Image",
        ["Toggle"] = "Image",
        ["LanguageEntry"] = "Text",
        ["InspectorSwitcher"] = "tabs:3",
        ["CanvasSampleOpenFileImage"] = "Button",
        ["CanvasSampleOpenFileText"] = "Button",
        ["CanvasSampleOpenFileTextMultiple"] = "Button",
        ["AppLaunch.MainEye"] = "@MainCamera",
        ["ProjectController.Eye"] = "@MainCamera",
        ["ProjectController.Head"] = "@MainCamera",
        ["ProjectController.FreeCameraScript"] = "@MainCamera",
        ["ProjectController.ProjectName"] = "LanguageEntry",
        ["ProjectController.ProjectPrefab"] = "prefab UIProject",
        ["UIProject.Icons"] = "1",
        ["UIProject.Names"] = "1",
        ["LanguageController.LanguageToggles"] = "4",
        ["ProjectController.AppVersion"] = "key:version",
        ["Carousel.Dots"] = "4",
        ["Carousel.Content"] = "children:5",
        // awnings
        ["AwningsController.AwningPrefabs"] = "7 prefab lazy AwningVariables",
        ["AwningsController.AwningPrefabs[0]"] = "AwningVariables.CenterParts=2",
        ["AwningsController.AwningPrefabs[4]"] = "AwningVariables.CenterParts=2",
        ["AwningsController.AwningPrefabs[5]"] = "AwningVariables.CenterParts=2",
        ["AwningsController.AwningPrefabs[6]"] = "AwningVariables.CenterParts=2",
        ["Awnings"] = "on:AwningsController",
        ["AwningsController.AwningIcons"] = "7",
        ["AwningsController.PergolaIcons"] = "1",
        ["AwningsController.AwningParts"] = "1",
        ["AwningsController.GroupParent"] = "VerticalLayoutGroup",
        ["AwningsController.GroupPrefab"] = "prefab UIGroup",
        ["UIGroup.ProductPrefab"] = "prefab UIProduct",
        ["AwningsController.AwningDimensions"] = "1",
        ["Awnings.LeftArms"] = "2",
        ["Awnings.RightArms"] = "2",
        ["AwningsArm.ArmBarPrefab"] = "prefab MeshRenderer",
        ["Awnings.FrontFabrics"] = "1 MeshFilter",
        ["Awnings.BackFabrics"] = "1 MeshFilter",
        ["Awnings.Dimensions"] = "4",
        ["Awnings.Dimensions[1]"] = "Dimensioning.direction=Depth",
        ["Awnings.Dimensions[2]"] = "Dimensioning.direction=Height",
        ["Awnings.Dimensions[3]"] = "Dimensioning.direction=HeightFront",
        ["Dimensioning.DimensionUI"] = "inactive",
        ["Dimensioning.LinePositions"] = "2",
        ["Dimensioning.ArrowLinePositions"] = "2",
        ["LedController.LedPrefab"] = "prefab AddOnSwitcher",
        ["AwningVariables.RotaryParts"] = "5",
        ["AwningVariables.ScaleWithParts"] = "1",
        ["AwningVariables.ScaleDepthParts"] = "1",
        ["AwningVariables.FabricPositions"] = "4",
        ["AwningVariables.LedBars"] = "1",
        ["AwningVariables.RoofParts"] = "1 inactive",
        ["AwningVariables.Variants"] = "2",
        ["Variant.Parts"] = "1",
        ["AwningVariables.FrontLowRenderers"] = "1",
        ["AwningVariables.VolantPlusSetters"] = "1",
        ["VolantPlusSetter.PlusRenderers"] = "1",
        ["VolantPlusSetter.MeshFilters"] = "2",
        ["AwningVariables.Heatings"] = "1",
        ["HeatingSwitcher.Heatings"] = "2",
        ["Distributor.Centers"] = "5",
        ["Distributor.AddOnObjects"] = "1",
        ["ProjectController.FabricMaterials"] = "1",
        ["ProjectController.VolantMaskMaterials"] = "1",
        ["ProjectController.PlusFrontMaterials"] = "1",
        ["ProjectController.PlusBackMaterials"] = "1",
        ["ProjectController.VerticalMaterials"] = "3",
        ["AwningInspector.BasicItems"] = "7",
        ["AwningInspector.AppearanceItems"] = "12",
        ["VolantController.VolantParent"] = "GridLayoutGroup",
        ["VolantController.VolantPrefab"] = "prefab VolantButton",
        ["VolantController.VolantSprites"] = "6",
        ["VolantController.AlphaMasks"] = "6",
        ["ColorFabricController.ColorGroupParent"] = "@ColorGroups",
        ["Searcher.ColorContent"] = "@ColorGroups",
        ["ColorFabricController.FabricGroupParent"] = "@FabricGroups",
        ["Searcher.FabricContent"] = "@FabricGroups",
        ["ColorFabricController.ColorFabricGroupPrefab"] = "prefab ColorFabricGroup",
        ["ColorFabricGroup.ColorFabricPrefab"] = "prefab ColorFabricButton",
        // my home, as StartConfiguration sets it up for an awning
        ["MyHomeController.WallTextures"] = "3",
        ["MyHomeController.GroundTextures"] = "3",
        ["TextureGroup.textures"] = "2",
        ["MyHomeController.BuildingSystems"] = "4",
        ["MyHomeController.BuildingSystems[1]"] = "BuildingSystem.hasWindows=true BuildingSystem.OuterWalls=2 BuildingSystem.WindowDoors=4 BuildingSystem.Slidedoors=4",
        // app shell: sign-in, menus, quality, inputs
        ["Intro.LoginUI"] = "inactive",
        ["MenuSwitcher.Buttons"] = "3",
        ["MenuSwitcher.SwitchObjects"] = "3",
        ["QualityManager.QualityToggles"] = "4",
        ["InspectorItem.MainInput"] = "CharacterCheck",
        ["InputField.placeholder"] = "Text",
        ["LookAtMe.Me"] = "@MainCamera",
        // projects: list, export sheet, montage thumbnails
        ["UIProject.Selected"] = "inactive",
        ["Intro.SaveLastProject"] = "inactive",
        ["Intro.ActivesOnStart"] = "1",
        ["Intro.InActivesOnStart"] = "1",
        ["ExportInfo.TextPrefab"] = "prefab LanguageEntry",
        ["PictureComposer.UserPrefab"] = "prefab PictureConfigButton",
        ["PictureConfigButton.Labels"] = "1",
        // sharing
        ["Sharing.Eye"] = "@MainCamera",
        ["Sharing.ShareUI"] = "inactive",
        ["Sharing.ShareThumbnails"] = "6 children:1:Button",
        ["ExportInfo.EmptyLinePrefab"] = "prefab",
        // my home, decorations, click on 3D objects, photo montage (layers: 8 ground, 9 decorations, 10 pillars, 11 glazing)
        ["MyHomeController.MyHomeObjects"] = "sphere:10000 layer:8",
        ["MyHomeController.MainEye"] = "@MainCamera",
        ["MyHomeController.DecoObjects"] = "2 prefab",
        ["MyHomeController.DecoObjects[0]"] = "SphereCollider",
        ["MyHomeController.DecoObjects[1]"] = "CapsuleCollider",
        ["MyHomeController.DecoIcons"] = "2",
        ["MyHomeController.DecoHandlerPrefab"] = "prefab DecoHandler layer:9",
        ["DecoHandler.DecoCanvas"] = "Canvas",
        ["DecoHandler.GroundMask"] = "mask:256",
        ["MyHomeController.DecoPrefab"] = "prefab AddDecoButton",
        ["SelectMenu.GroupPrefab"] = "prefab SelectGroup",
        ["SelectGroup.SelectButtonPrefab"] = "prefab SelectButton",
        ["SelectMenu.ContentParent"] = "VerticalLayoutGroup",
        ["MyHomeInspector.MyHomeItems"] = "7",
        ["ClickObject.Eye"] = "@MainCamera",
        ["PillarSetter.PillarSelectScript"] = "CapsuleCollider layer:10",
        ["FiftyElement.PillarSelectScript"] = "CapsuleCollider layer:11",
        ["ClickObject.DefaultMask"] = "mask:512",
        ["ClickObject.LayerMasks[0]"] = "mask:1024",
        ["ClickObject.LayerMasks[1]"] = "mask:2048",
        ["PictureComposer.Eye"] = "@MainCamera",
        ["PictureComposer.PictureButtons"] = "4",
        ["PictureComposer.Icons"] = "4",
        ["PictureComposer.HelpSprites"] = "4",
        ["PictureComposer.ExampleButtons"] = "3",
        ["PictureComposer.Examples"] = "3",
        // patio roofs (per product: Systems, PillarSystems, singleFront)
        ["TerrazzaController.TerrazzaPrefabs"] = "12 prefab lazy Terrazzas",
        ["TerrazzaController.TerrazzaPrefabs[1]"] = "Terrazzas.Systems=2 Terrazzas.PillarSystems=2",
        ["TerrazzaController.TerrazzaPrefabs[2]"] = "Terrazzas.Systems=2 Terrazzas.singleFront=true TerrazzaSystem.Dimensions=3",
        ["TerrazzaController.TerrazzaPrefabs[3]"] = "Terrazzas.Systems=3 Terrazzas.singleFront=true TerrazzaSystem.Dimensions=3",
        ["TerrazzaController.TerrazzaPrefabs[10]"] = "Terrazzas.Systems=2 Terrazzas.singleFront=true TerrazzaSystem.Dimensions=3",
        ["TerrazzaController.TerrazzaPrefabs[11]"] = "Terrazzas.Systems=3 Terrazzas.singleFront=true TerrazzaSystem.Dimensions=3",
        ["TerrazzaController.SempraPrefabs"] = "12 prefab lazy Terrazzas",
        ["TerrazzaController.SempraPrefabs[1]"] = "Terrazzas.Systems=2 Terrazzas.PillarSystems=2",
        ["TerrazzaController.SempraPrefabs[2]"] = "Terrazzas.Systems=2 Terrazzas.singleFront=true TerrazzaSystem.Dimensions=3",
        ["TerrazzaController.SempraPrefabs[3]"] = "Terrazzas.Systems=3 Terrazzas.singleFront=true TerrazzaSystem.Dimensions=3",
        ["TerrazzaController.SempraPrefabs[10]"] = "Terrazzas.Systems=2 Terrazzas.singleFront=true TerrazzaSystem.Dimensions=3",
        ["TerrazzaController.SempraPrefabs[11]"] = "Terrazzas.Systems=3 Terrazzas.singleFront=true TerrazzaSystem.Dimensions=3",
        ["TerrazzaController.PurePrefabs"] = "1 prefab lazy Terrazzas",
        ["TerrazzaController.PergolaPrefabs"] = "1 prefab lazy Terrazzas",
        ["TerrazzaController.PergolaPrefabs[0]"] = "Terrazzas.PillarSystems=0 Terrazzas.PVSystems=9 Terrazzas.Housing=1 Terrazzas.ube=none",
        ["PVSystem.objects"] = "1",
        ["MenuSwitcher.SpecialItemsItems"] = "1",
        ["TerrazzaController.TerrazzaIcons"] = "12",
        ["TerrazzaController.SempraIcons"] = "12",
        ["TerrazzaController.TerrazzaGroupIcons"] = "2",
        ["TerrazzaController.SempraGroupIcons"] = "2",
        ["TerrazzaController.PureGroupIcons"] = "1",
        ["TerrazzaController.PureIcons"] = "1",
        ["TerrazzaController.GroupParent"] = "VerticalLayoutGroup",
        ["TerrazzaController.GroupPrefab"] = "prefab UIGroup",
        ["TerrazzaController.actualTerrazzas"] = "none",
        ["Terrazzas.Systems"] = "1",
        ["Terrazzas.PillarSystems"] = "1",
        ["Terrazzas.Dimensions"] = "1",
        ["Terrazzas.Standards"] = "1",
        ["Terrazzas.Specials"] = "1",
        ["FormObject.objects"] = "1",
        ["Terrazzas.StripeRoofOns"] = "1",
        ["Terrazzas.StripeRoofOffs"] = "1",
        ["Terrazzas.AreaLights"] = "1",
        ["VerticalShadow.oneFronts"] = "2",
        ["VerticalShadow.twoFronts"] = "2",
        ["VerticalShadow.oneExtenderFronts"] = "1",
        ["VerticalShadow.twoExtenderFronts"] = "1",
        ["VerticalShadow.VertiPlusSetter"] = "1",
        ["TerrazzaSystem.transform"] = "up",
        ["TerrazzaSystem.rotationPivots"] = "1",
        ["TerrazzaSystem.parts"] = "2",
        ["TerrazzaSystem.parts[0]"] = "PartScaler.direction=Depth PartScaler.Scalers=2,MeshRenderer",
        ["TerrazzaSystem.parts[1]"] = "PartScaler.Scalers=1,MeshRenderer",
        ["TerrazzaSystem.heatings"] = "1",
        ["TerrazzaSystem.distributedRoofBars"] = "Distributor.Centers=24",
        ["TerrazzaSystem.distributedLeds"] = "1 Distributor.AddOnSwitchers=1",
        ["TerrazzaSystem.sObjects"] = "1",
        ["TerrazzaSystem.lObjects"] = "1",
        ["TerrazzaSystem.distributedDesignLeds"] = "1 Distributor.AddOnSwitchers=1",
        ["TerrazzaSystem.distributedHeatingsBack"] = "1",
        ["TerrazzaSystem.distributedHeatingsFront"] = "1",
        ["TerrazzaSystem.Toppers"] = "1",
        ["TerrazzaSystem.Subbers"] = "1",
        ["TerrazzaSystem.Dimensions"] = "4",
        ["TerrazzaSystem.Dimensions[0]"] = "Dimensioning.direction=Depth",
        ["TerrazzaSystem.Dimensions[1]"] = "Dimensioning.direction=Height",
        ["TerrazzaSystem.Dimensions[2]"] = "Dimensioning.direction=HeightFront",
        ["WallController.Walls"] = "3",
        ["WallController.Walls[0]"] = "up:TerrazzaSystem.parts[0].Scalers[0]",
        ["WallController.Walls[1]"] = "up:TerrazzaSystem.parts[1].Scalers[0]",
        ["WallController.Walls[2]"] = "up:TerrazzaSystem.parts[0].Scalers[1]",
        ["SystemRoof.MainGlasses"] = "8",
        ["SystemRoof.Vents"] = "8",
        ["SystemRoof.VentLasts"] = "8",
        ["SystemRoof.VentScalers"] = "8",
        ["SystemRoof.VentToggles"] = "8 ToggleGraphic children:1:Toggle",
        ["PartScaler.Firsts"] = "1",
        ["PartScaler.Lasts"] = "1",
        ["PartScaler.Scalers"] = "1",
        ["RoofBarAdder.System"] = "up",
        ["RoofBarAdder.RoofBarInfos"] = "1",
        ["PillarSystem.PillarSetters"] = "8",
        ["PillarSetter.thisTransform"] = "up",
        ["PillarSetter.pillarTypes"] = "2",
        ["PillarType.meshes"] = "3",
        ["PillarType.discharges"] = "1",
        ["PillarType.noDischarges"] = "1",
        ["PillarSetter.LedCombis"] = "2",
        ["Combination.objects"] = "1",
        ["ProjectController.TopMaterials"] = "3",
        ["ProjectController.SubMaterials"] = "3",
        ["ColorFabricController.DecorSprites"] = "6",
        ["ClickObject.LayerMasks"] = "2",
        ["TerrazzaInspector.Headers"] = "9",
        ["TerrazzaInspector.Contents"] = "9",
        ["TerrazzaInspector.BasicItems"] = "13",
        ["TerrazzaInspector.PillarItems"] = "7",
        ["TerrazzaInspector.RoofframeItems"] = "3",
        ["TerrazzaInspector.ProductModelItems"] = "2",
        ["TerrazzaInspector.AddOnItems"] = "37",
        ["TerrazzaInspector.WallItems"] = "3",
        ["TerrazzaInspector.RoofItems"] = "3",
        // glazing and shading (a click target is its selector's collider)
        ["TerrazzaUBE.UbeSystems"] = "5",
        ["UbeSystem.Seventeens"] = "7",
        ["UbeSystem.Fifties"] = "7",
        ["UbeSystem.Classic"] = "Distributor.Centers=10",
        ["ClassicSetter.GlassPositions"] = "4",
        ["SeventeenSetter.thisTransform"] = "up",
        ["SeventeenSetter.wstGlasses"] = "10",
        ["SeventeenSetter.Rails"] = "10",
        ["UbeElement.thisTransform"] = "up",
        ["FiftySetter.thisTransform"] = "up",
        ["FiftySetter.Elements"] = "16",
        ["FiftyElement.thisTransform"] = "up",
        ["FiftyElement.FiftyTypes"] = "3",
        ["FiftyElement.ClickTarget"] = "field:PillarSelectScript",
        ["PillarSetter.ClickTarget"] = "field:PillarSelectScript",
        ["UbeInspector.Headers"] = "5",
        ["UbeInspector.Contents"] = "5",
        ["UbeInspector.LeftItems"] = "8",
        ["UbeInspector.RightItems"] = "8",
        ["UbeInspector.FrontZeroItems"] = "33",
        ["UbeInspector.FrontOneItems"] = "33",
        ["UbeInspector.MiddleOneItems"] = "1",
        ["PillarInspector.PillarUI"] = "inactive",
        ["PillarInspector.TopMenus"] = "1",
        ["PillarInspector.PillarItems"] = "4",
        ["PillarInspector.UbeItems"] = "4",
        ["ShadowingInspector.Headers"] = "5",
        ["ShadowingInspector.Contents"] = "5",
        ["ShadowingInspector.VerticalItems"] = "12",
        ["ShadowingInspector.PlazaVivaItems"] = "6",
        ["ShadowingInspector.SubItems"] = "9",
        ["ShadowingInspector.TopItems"] = "7",
        ["ShadowingController.PlazaVivaCombis"] = "9",
        ["ShadowingController.PlazaVivaParent"] = "GridLayoutGroup",
        ["ShadowingController.PlazaVivaPrefab"] = "prefab VolantButton",
        ["Extender.Scalers"] = "2",
        ["Shadower.ShadowObjects"] = "1",
        ["Shadower.Middles"] = "1",
        ["Shadower.LedDistributor"] = "Distributor.AddOnSwitchers=1",
        ["Verticaller"] = "Extender",
        ["Verticaller.Second"] = "Verticaller.Second=none",
        ["Verticaller.WidthScalers"] = "1",
        ["Verticaller.VerticalObjects"] = "3",
        ["VerticalObject.mainObjects"] = "1",
        ["VerticalObject.formObjects"] = "2",
        ["Verticaller.Extenders"] = "1",
        ["Verticaller.VertiPlusObjects"] = "1",
        ["VertiPlusser.Combinations"] = "7",
        ["VertiPlusser.Standards"] = "1",
    };

    static readonly Dictionary<string, string> Shared = new Dictionary<string, string>
    {
        ["MainCamera"] = "Camera FreeCamera tag:MainCamera",
        ["ColorGroups"] = "RectTransform VerticalLayoutGroup",
        ["FabricGroups"] = "RectTransform",
    };

    /// <summary>
    /// One component per controller type. Make returns it for any field of that type, so every
    /// reference to a controller points at the scene's single instance rather than at a new object.
    /// </summary>
    static readonly Dictionary<Type, Component> instances = new Dictionary<Type, Component>();
    /// <summary>
    /// Shared objects by name, filled on first use by SharedObject and cleared by Load.
    /// </summary>
    static readonly Dictionary<string, GameObject> shared = new Dictionary<string, GameObject>();
    /// <summary>
    /// Object to LanguageEntry key, from a "key:" word. Build applies it only after the object's
    /// components have been filled.
    /// </summary>
    static readonly Dictionary<GameObject, string> keys = new Dictionary<GameObject, string>();
    /// <summary>
    /// Root of a "lazy" prefab to its deferred build. The loadAsset hook removes the entry before
    /// running it, so each build runs at most once.
    /// </summary>
    static readonly Dictionary<GameObject, Action> lazy = new Dictionary<GameObject, Action>();

    /// <summary>
    /// Throws when T is not one of Controllers, because the dictionary indexer is used. Get(Type)
    /// returns null instead, which Program.Root relies on to fall back to a scene search.
    /// </summary>
    public static T Get<T>() where T : Component => (T)instances[typeof(T)];
    public static Component Get(Type type) => instances.TryGetValue(type, out var c) ? c : null;
    /// <summary>
    /// In wake order; Program.Root matches these by simple name before trying the scripts'
    /// assembly.
    /// </summary>
    public static IEnumerable<Type> ControllerTypes => Controllers;

    /// <summary>
    /// The order of steps matters: create one object per controller, then add every controller
    /// component, then build. Every instance is therefore registered before any Fill runs, and an
    /// earlier controller's field can point at a later one.
    /// </summary>
    public static void Load()
    {
        // Runtime and PlayerPrefs are reset before the caches are cleared, so a second Load starts
        // from an empty scene and freshly read prefs.
        Runtime.Reset();
        PlayerPrefs.Reload();
        instances.Clear();
        shared.Clear();
        keys.Clear();
        lazy.Clear();
        // Runs the deferred build of a "lazy" prefab when the runtime loads that object (on its
        // first Instantiate, as the table says). Objects with no entry are left alone.
        Runtime.loadAsset = go => { if (lazy.Remove(go, out var build)) build(); };
        Runtime.loading = true;
        // each on a RectTransform, as the UI under a canvas is (InspectorSwitcher sizes its parent's)
        // "on:Type" as a controller's row puts it on that (earlier) controller's object
        var objects = new Dictionary<Type, GameObject>();
        // A controller whose row has "on:Type" shares that controller's object. Awnings'
        // "on:AwningsController" puts Awnings on AwningsController's object. The named type must
        // come earlier in Controllers, or objects has no entry for it and the lookup throws.
        foreach (var t in Controllers)
            objects[t] = Row(t.Name).Split(' ').FirstOrDefault(w => w.StartsWith("on:")) is string on ? objects[FindType(on.Substring(3))] : new GameObject(t.Name);
        // Distinct gives a shared object a single RectTransform, even though it appears once per
        // controller placed on it.
        foreach (var go in objects.Values.Distinct()) go.AddComponent<RectTransform>();
        // All components are added before any is built, so Make's controller lookup finds every
        // instance no matter where its type sits in the list.
        foreach (var type in Controllers)
            instances[type] = objects[type].AddComponent(type);
        // With no words, Build enlists the controller type and the words of its own row.
        // CanvasSampleOpenFileImage, for example, gets a Button, and through the Button row an
        // Image.
        foreach (var type in Controllers)
            Build(objects[type], type, new string[0], 0);
        Runtime.EndLoad();
    }

    // rows set for one placeholder's subtree by its words "Type.field=words" (commas for spaces)
    static readonly Dictionary<string, string> scoped = new Dictionary<string, string>();

    /// <summary>
    /// A row set by an enclosing object overrides the table, and a missing key gives "". Inside
    /// TerrazzaPrefabs[2], scoped TerrazzaSystem.Dimensions "3" wins over the table's "4".
    /// </summary>
    static string Row(string key) => scoped.TryGetValue(key, out var row) || Table.TryGetValue(key, out row) ? row : "";

    /// <summary>
    /// Computed once per type and kept in references across Loads.
    /// </summary>
    static FieldInfo[] SerializedReferences(Type type) =>
        references.TryGetValue(type, out var fields) ? fields : references[type] = ReadReferences(type).ToArray();

    static IEnumerable<FieldInfo> ReadReferences(Type type)
    {
        // Walks base classes up to MonoBehaviour or Component, so inherited fields are included.
        // DeclaredOnly keeps each field to its own level. For a plain [Serializable] class the
        // loop ends when BaseType runs out.
        for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                    && !f.IsDefined(typeof(HideInInspector)))
                    yield return f;
    }

    // fills the serialized references of a component as Unity's scene file would
    static void Fill(Component owner, int depth, object target = null)
    {
        // A null target means the component itself, so defaults and the renderer material and mesh
        // are set once per component, not once per nested serializable object.
        if (target == null)
        {
            Runtime.ApplyDefaults(owner);
            // A renderer without a material gets a fresh Material named after its object; Asset
            // gives that material its own texture.
            if (owner is Renderer renderer && renderer.sharedMaterial == null) renderer.sharedMaterial = (Material)Asset(typeof(Material), owner.name);
            // A MeshFilter without a mesh gets a new quad, so scripts that reshape meshes start
            // from four vertices.
            if (owner is MeshFilter filter && filter.sharedMesh == null) filter.sharedMesh = Quad();
        }
        // Nested [Serializable] objects are filled with the component as owner, so "up", "field:"
        // and child objects still resolve against the component's object.
        target = target ?? owner;
        var type = target.GetType();
        // Fields are handled in the order ReadReferences yields them. A "field:F" row only works
        // if F was already set earlier in this loop. Branches are tried in turn: object arrays,
        // single object references left empty, curves, masks, number and enum rows, nested
        // serializable objects, then arrays of values or serializable objects.
        foreach (var f in SerializedReferences(type))
        {
            // Keys use the declaring field's name on the runtime type, so rows match
            // "Awnings.Dimensions", not a base class name.
            var key = type.Name + "." + f.Name;
            var ft = f.FieldType;
            var et = ft.GetElementType();
            // An object array is always replaced, even when already set. Each element gets the
            // field's row plus its own element row: Awnings.Dimensions[1] gets "4
            // Dimensioning.direction=Depth". The "4" names no type and is ignored, and the "="
            // word sets the enum row for that element's Dimensioning.
            if (ft.IsArray && typeof(Object).IsAssignableFrom(et))
            {
                // With no number in the row, Length is 0 and the field becomes an empty array.
                int n = Length(key);
                var array = Array.CreateInstance(et, n);
                for (int i = 0; i < n; i++)
                    array.SetValue(Make(et, f.Name + "[" + i + "]", Row(key) + " " + Row(key + "[" + i + "]"), owner, depth), i);
                f.SetValue(target, array);
            }
            else if (typeof(Object).IsAssignableFrom(ft) && f.GetValue(target) as Object == null)
                f.SetValue(target, Make(ft, f.Name, Row(key), owner, depth));
            else if (ft == typeof(AnimationCurve))
                f.SetValue(target, new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)));
            else if (ft == typeof(LayerMask))
                f.SetValue(target, Mask(Row(key)));
            else if ((ft.IsPrimitive || ft.IsEnum) && Row(key) != "")
                f.SetValue(target, ft.IsEnum ? Enum.Parse(ft, Row(key)) : Convert.ChangeType(Row(key), ft, System.Globalization.CultureInfo.InvariantCulture));
            // a [Serializable] class of the scripts: its references filled in turn
            else if (!ft.IsArray && Serializable(ft) && ft.Assembly == typeof(ProjectController).Assembly && f.GetValue(target) is object value && !ft.IsEnum)
                Fill(owner, depth, value);
            // an array of [Serializable] classes or of values with a length in the table: each element filled in turn
            else if (ft.IsArray && (et.IsValueType || Serializable(et) && et != typeof(string)) && Length(key) > 0)
            {
                // Only taken when the row gives a length. ClickObject.LayerMasks has length 2, so
                // two masks are made, with values 1024 and 2048 taken from the element rows.
                var array = Array.CreateInstance(et, Length(key));
                for (int i = 0; i < array.Length; i++)
                {
                    // Mask elements come from their element row. Anything else is created with
                    // non-public constructors allowed, and for a struct this is its default value.
                    var element = et == typeof(LayerMask) ? Mask(Row(key + "[" + i + "]")) : Activator.CreateInstance(et, true);
                    // The element is filled before it is stored, so field changes on a boxed
                    // struct reach the array through SetValue.
                    Fill(owner, depth, element);
                    array.SetValue(element, i);
                }
                f.SetValue(target, array);
            }
        }
    }

    /// <summary>
    /// Reads the metadata flag that [Serializable] sets; classes without it are skipped by Fill.
    /// </summary>
    static bool Serializable(Type t) => (t.Attributes & TypeAttributes.Serializable) != 0;

    // "mask:N" in a LayerMask field's row: the mask's bits (Unity's serialized value)
    static LayerMask Mask(string row) => row.Split(' ').Where(w => w.StartsWith("mask:")).Select(w => int.Parse(w.Substring(5))).FirstOrDefault();

    /// <summary>
    /// The first non-negative whole-number word, or 0. "7 prefab lazy AwningVariables" gives 7.
    /// "children:5" gives 0, because children are made by Build and not as array elements.
    /// </summary>
    static int Length(string key) =>
        Row(key).Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(w => int.TryParse(w, out var k) ? k : -1).FirstOrDefault(k => k >= 0);

    /// <summary>
    /// The checks run in a fixed order: controller, shared "@", non-component asset, "up", "up:",
    /// "none", "field:", depth limit, and finally building a new object. An earlier match wins, so
    /// a controller-typed field ignores its row entirely.
    /// </summary>
    static Object Make(Type type, string name, string row, Component owner, int depth)
    {
        if (instances.TryGetValue(type, out var controller)) return controller;
        var words = row.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var sharedName = words.FirstOrDefault(w => w.StartsWith("@"));
        if (sharedName != null) return Pick(SharedObject(sharedName.Substring(1)), type);
        // Materials, sprites, textures and other non-component values become a new asset named
        // after the field; other row words do not apply to them.
        if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject)) return Asset(type, name);
        if (words.Contains("up")) return Up(owner.transform, type);
        // "up:Type.path": the object at the path from the nearest Type up the owner's parents (a wall that a part scaler scales)
        if (words.FirstOrDefault(w => w.StartsWith("up:")) is string up)
        {
            // For WallController.Walls[0], the row "up:TerrazzaSystem.parts[0].Scalers[0]" finds
            // the nearest TerrazzaSystem above the owner. It walks parts[0] and then Scalers[0]
            // through Program.Walk, and returns the requested type on that scaler's object. Those
            // fields must already be filled when the wall is built.
            var path = up.Substring(3).Split('.');
            return At(Up(owner.transform, FindType(path[0])), path.Skip(1), type);
        }
        // The field is set to null. Under the row "Verticaller.Second=none", the Verticaller built
        // for Second gets its own Second left empty, so the chain stops after one level.
        if (words.Contains("none")) return null;
        // "field:F": the object that the owner's earlier field F points at (a click target carrying the selector)
        if (words.FirstOrDefault(w => w.StartsWith("field:")) is string field)
            return At(owner, new[] { field.Substring(6) }, type);
        // Each nested non-prefab object adds one level (Build to Fill to Make). Past six levels
        // fields stay null, which bounds recursion through types that reference each other.
        // Prefabs restart at 0.
        if (depth > 6) return null;
        bool prefab = words.Contains("prefab");
        bool wasAssets = Runtime.creatingAssets;
        // The flag covers only creating the prefab's root and is restored after. An outer prefab
        // keeps it on through wasAssets.
        Runtime.creatingAssets = prefab || wasAssets;
        var go = Child(prefab ? null : owner.gameObject, name);
        Runtime.creatingAssets = wasAssets;
        if (prefab && words.Contains("lazy"))
        {
            // a large prefab is built on its first Instantiate, with the rows in force here
            var rows = new Dictionary<string, string>(scoped);
            // The component is added at once so that Pick at the end can return it before the
            // deferred build runs.
            if (typeof(Component).IsAssignableFrom(type)) go.AddComponent(Concrete(type));
            lazy[go] = () =>
            {
                // The rows in force at Instantiate time are saved, swapped for the captured ones
                // during the build, then put back.
                var outer = new Dictionary<string, string>(scoped);
                scoped.Clear();
                foreach (var r in rows) scoped[r.Key] = r.Value;
                // loading is on only while this deferred build runs and is set to false
                // afterwards.
                Runtime.loading = true;
                Build(go, type, words, 0);
                Runtime.loading = false;
                scoped.Clear();
                foreach (var r in outer) scoped[r.Key] = r.Value;
            };
        }
        else Build(go, type, words, prefab ? 0 : depth);
        // Returns the object itself for GameObject, its transform for Transform, otherwise the
        // component of that type.
        return Pick(go, type);
    }

    static GameObject SharedObject(string name)
    {
        if (shared.TryGetValue(name, out var go)) return go;
        // The object is registered before it is built, so a "@" reference reached during its own
        // build gets this object and does not start a second one.
        go = shared[name] = new GameObject(name);
        // Built as a GameObject, so only the listed words add components.
        Build(go, typeof(GameObject), Shared[name].Split(' '), 0);
        return go;
    }

    // a placeholder object with its components (and what the table adds to each), each filled in turn
    static void Build(GameObject go, Type type, IEnumerable<string> words, int depth)
    {
        // Pairs are saved on a stack and undone in reverse, so a key named twice ends with its
        // outer value again. Commas become spaces: "PartScaler.Scalers=2,MeshRenderer" sets the
        // row "2 MeshRenderer".
        var saved = new Stack<(string, string)>();
        foreach (var p in words.Where(w => w.Contains('=')).Select(w => w.Split('=', 2)))
        {
            saved.Push((p[0], scoped.TryGetValue(p[0], out var old) ? old : null));
            scoped[p[0]] = p[1].Replace(',', ' ');
        }
        // Every word is queued, including "=" pairs and numbers. FindType finds no type for those,
        // so they have no further effect.
        var todo = new Queue<string>(words);
        var types = new List<Type>();
        void Enlist(Type t)
        {
            // Each type is enlisted once, and its own table row is queued. This is how "Button"
            // brings "Image" and "Verticaller" brings "Extender".
            if (types.Contains(t)) return;
            types.Add(t);
            foreach (var w in Row(t.Name).Split(' ', StringSplitOptions.RemoveEmptyEntries)) todo.Enqueue(w);
        }
        // Abstract field types are swapped for addable ones before enlisting.
        if (typeof(Component).IsAssignableFrom(type)) Enlist(Concrete(type));
        while (todo.Count > 0)
        {
            var w = todo.Dequeue();
            if (w.StartsWith("tag:")) go.tag = w.Substring(4);
            else if (w.StartsWith("layer:")) go.layer = int.Parse(w.Substring(6));
            // "sphere:R": a sphere collider of radius R whose top is at the object, a ground the raycast can hit
            else if (w.StartsWith("sphere:")) { var s = go.AddComponent<SphereCollider>(); s.radius = float.Parse(w.Substring(7)); s.center = Vector3.down * s.radius; }
            else if (w == "inactive") go.SetActive(false);
            else if (w.StartsWith("tabs:")) Tabs(go, int.Parse(w.Substring(5)), depth);
            else if (w.StartsWith("children:")) Children(go, w.Substring(9).Split(':'), depth);
            else if (w.StartsWith("key:")) keys[go] = w.Substring(4);
            else if (FindType(w) is Type t) Enlist(t);
        }
        // Components are taken in enlistment order. An existing one, such as the controller
        // already added or the RectTransform, is reused rather than added again, and Transform
        // means the object's own transform.
        var components = types.Select(t => t == typeof(Transform) ? go.transform : go.GetComponent(t) ?? go.AddComponent(t)).ToList();
        // Every component is present before any is filled, so rows that Pick a sibling component
        // on this object find it.
        foreach (var c in components) Fill(c, depth + 1);
        // A "key:" word only works on an object that ends up with a LanguageEntry, since
        // GetComponent must find one here.
        if (keys.TryGetValue(go, out var key)) go.GetComponent<LanguageEntry>().key = key;
        // Stack enumeration runs last-pushed first, which undoes duplicate keys in the right
        // order.
        foreach (var (k, old) in saved)
            if (old == null) scoped.Remove(k); else scoped[k] = old;
    }

    // header buttons and their contents, as InspectorSwitcher finds them among its children
    static void Tabs(GameObject go, int n, int depth)
    {
        // With n 3 this makes Header0 to Header2, each with a Button, then Content0 to Content2,
        // each with a VerticalLayoutGroup; i % n gives the number.
        for (int i = 0; i < 2 * n; i++)
            Build(Child(go, (i < n ? "Header" : "Content") + i % n), typeof(GameObject), new[] { i < n ? "Button" : "VerticalLayoutGroup" }, depth + 1);
    }

    // N children, each with the components named after the count (children:N:Type:Type)
    static void Children(GameObject go, string[] spec, int depth)
    {
        // "children:1:Button" gives spec ["1","Button"] and one child named after its parent plus
        // " 0", built with a Button.
        for (int i = 0; i < int.Parse(spec[0]); i++)
            Build(Child(go, go.name + " " + i), typeof(GameObject), spec.Skip(1), depth + 1);
    }

    // a UI placeholder object under its parent (none for a prefab's root)
    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        // Every object gets a RectTransform, as UI under a canvas does.
        child.AddComponent<RectTransform>();
        // Passing false keeps the child's local position, rotation and scale at their defaults
        // under the parent.
        if (parent != null) child.transform.SetParent(parent.transform, false);
        return child;
    }

    // the nearest object from the owner up its parents that carries the type ("up")
    static Object Up(Transform t, Type type) => t == null ? null : Pick(t.gameObject, type) ?? Up(t.parent, type);

    // the object at a path of fields from a component, as the type asked for
    static Object At(Object from, IEnumerable<string> path, Type type) => Pick(((Component)Program.Walk(from, path)).gameObject, type);

    /// <summary>
    /// Non-component types other than GameObject and Transform go through GetComponent on the
    /// object.
    /// </summary>
    static Object Pick(GameObject go, Type type) =>
        type == typeof(GameObject) ? go : type == typeof(Transform) ? go.transform : (Object)go.GetComponent(type);

    static Type Concrete(Type type)
    {
        // Abstract or base field types map to a concrete component that can be added.
        if (type == typeof(Graphic)) return typeof(Image);
        if (type == typeof(Renderer)) return typeof(MeshRenderer);
        if (type == typeof(Collider)) return typeof(SphereCollider);
        if (type == typeof(Selectable)) return typeof(Button);
        // These map to Transform, which Build takes as the object's existing transform instead of
        // adding a component.
        if (type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour)) return typeof(Transform);
        return type;
    }

    static Object Asset(Type type, string name)
    {
        // Texture fields get a 2 by 2 Texture2D. Other types are created with non-public
        // constructors allowed.
        if (type == typeof(Texture)) type = typeof(Texture2D);
        var asset = type == typeof(Texture2D) ? new Texture2D(2, 2) : (Object)Activator.CreateInstance(type, true);
        asset.name = name;
        // Each material gets its own texture of the same name, so its mainTexture is never empty.
        if (asset is Material material) material.mainTexture = (Texture)Asset(typeof(Texture2D), name);
        return asset;
    }

    // a blank 4-vertex quad, the plainest mesh the scripts reshape
    static Mesh Quad() => new Mesh
    {
        vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(1, 1, 0) },
        uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) },
        triangles = new[] { 0, 2, 1, 2, 3, 1 },
    };

    /// <summary>
    /// Misses are stored as null too, so words like "prefab" or "4" are looked up only once.
    /// </summary>
    static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
    /// <summary>
    /// Serialized field lists per type, filled by SerializedReferences and never cleared.
    /// </summary>
    static readonly Dictionary<Type, FieldInfo[]> references = new Dictionary<Type, FieldInfo[]>();

    /// <summary>
    /// Looks in the scripts' assembly by name first. Otherwise it looks in the engine's assembly by
    /// simple name, and only among component types.
    /// </summary>
    public static Type FindType(string name) => types.TryGetValue(name, out var type) ? type : types[name] =
        typeof(ProjectController).Assembly.GetType(name) ?? typeof(Object).Assembly.GetTypes().FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
}
