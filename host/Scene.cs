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
    };

    // Type.field -> words: a number is an array length, "prefab" builds an asset outside the scene,
    // "@Name" points at a shared object, a type name adds that component, "inactive" starts it off.
    // A type name alone as the key applies to every placeholder carrying that component.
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
    };

    static readonly Dictionary<string, string> Shared = new Dictionary<string, string>
    {
        ["MainCamera"] = "Camera FreeCamera tag:MainCamera",
    };

    static readonly Dictionary<Type, Component> instances = new Dictionary<Type, Component>();
    static readonly Dictionary<string, GameObject> shared = new Dictionary<string, GameObject>();
    static readonly Dictionary<GameObject, string> keys = new Dictionary<GameObject, string>();

    public static T Get<T>() where T : Component => (T)instances[typeof(T)];
    public static Component Get(Type type) => instances.TryGetValue(type, out var c) ? c : null;
    public static IEnumerable<Type> ControllerTypes => Controllers;

    public static void Load()
    {
        Runtime.Reset();
        PlayerPrefs.Reload();
        instances.Clear();
        shared.Clear();
        keys.Clear();
        Runtime.loading = true;
        var objects = Controllers.ToDictionary(t => t, t => new GameObject(t.Name));
        foreach (var type in Controllers)
            instances[type] = objects[type].AddComponent(type);
        foreach (var type in Controllers)
            Build(objects[type], type, new string[0], 0);
        new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
        Runtime.EndLoad();
    }

    static string Row(string key) => Table.TryGetValue(key, out var row) ? row : "";

    static IEnumerable<FieldInfo> SerializedReferences(Type type)
    {
        for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                    && !f.IsDefined(typeof(HideInInspector)))
                    yield return f;
    }

    // fills the serialized references of a component as Unity's scene file would
    static void Fill(Component owner, int depth)
    {
        Runtime.ApplyDefaults(owner);
        if (owner is Renderer renderer && renderer.sharedMaterial == null) renderer.sharedMaterial = (Material)Asset(typeof(Material), owner.name);
        if (owner is MeshFilter filter && filter.sharedMesh == null) filter.sharedMesh = Quad();
        var type = owner.GetType();
        foreach (var f in SerializedReferences(type))
        {
            var key = type.Name + "." + f.Name;
            var ft = f.FieldType;
            if (ft.IsArray && typeof(Object).IsAssignableFrom(ft.GetElementType()))
            {
                var words = Row(key).Split(' ', StringSplitOptions.RemoveEmptyEntries);
                int n = words.Select(w => int.TryParse(w, out var k) ? k : -1).FirstOrDefault(k => k >= 0);
                var array = Array.CreateInstance(ft.GetElementType(), n);
                for (int i = 0; i < n; i++)
                    array.SetValue(Make(ft.GetElementType(), f.Name + "[" + i + "]", Row(key), owner, depth), i);
                f.SetValue(owner, array);
            }
            else if (typeof(Object).IsAssignableFrom(ft) && f.GetValue(owner) as Object == null)
                f.SetValue(owner, Make(ft, f.Name, Row(key), owner, depth));
            else if (ft == typeof(AnimationCurve))
                f.SetValue(owner, new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)));
        }
    }

    static Object Make(Type type, string name, string row, Component owner, int depth)
    {
        if (instances.TryGetValue(type, out var controller)) return controller;
        var words = row.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var sharedName = words.FirstOrDefault(w => w.StartsWith("@"));
        if (sharedName != null) return Pick(SharedObject(sharedName.Substring(1)), type);
        if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject)) return Asset(type, name);
        if (depth > 4) return null;
        bool prefab = words.Contains("prefab");
        bool wasAssets = Runtime.creatingAssets;
        Runtime.creatingAssets = prefab || wasAssets;
        var go = new GameObject(name);
        go.AddComponent<RectTransform>();
        if (!prefab) go.transform.SetParent(owner.transform, false);
        Runtime.creatingAssets = wasAssets;
        Build(go, type, words, depth);
        return Pick(go, type);
    }

    static GameObject SharedObject(string name)
    {
        if (shared.TryGetValue(name, out var go)) return go;
        go = shared[name] = new GameObject(name);
        Build(go, typeof(GameObject), Shared[name].Split(' '), 0);
        return go;
    }

    // a placeholder object with its components (and what the table adds to each), each filled in turn
    static void Build(GameObject go, Type type, IEnumerable<string> words, int depth)
    {
        var todo = new Queue<string>(words);
        var types = new List<Type>();
        void Enlist(Type t)
        {
            if (types.Contains(t)) return;
            types.Add(t);
            foreach (var w in Row(t.Name).Split(' ', StringSplitOptions.RemoveEmptyEntries)) todo.Enqueue(w);
        }
        if (typeof(Component).IsAssignableFrom(type)) Enlist(Concrete(type));
        while (todo.Count > 0)
        {
            var w = todo.Dequeue();
            if (w.StartsWith("tag:")) go.tag = w.Substring(4);
            else if (w.StartsWith("layer:")) go.layer = int.Parse(w.Substring(6));
            else if (w == "inactive") go.SetActive(false);
            else if (w.StartsWith("tabs:")) Tabs(go, int.Parse(w.Substring(5)), depth);
            else if (w.StartsWith("children:")) Children(go, w.Substring(9).Split(':'), depth);
            else if (w.StartsWith("key:")) keys[go] = w.Substring(4);
            else if (FindType(w) is Type t) Enlist(t);
        }
        var components = types.Select(t => t == typeof(Transform) ? go.transform : go.GetComponent(t) ?? go.AddComponent(t)).ToList();
        foreach (var c in components) Fill(c, depth + 1);
        if (keys.TryGetValue(go, out var key)) go.GetComponent<LanguageEntry>().key = key;
    }

    // header buttons and their contents, as InspectorSwitcher finds them among its children
    static void Tabs(GameObject go, int n, int depth)
    {
        for (int i = 0; i < 2 * n; i++)
        {
            var child = new GameObject((i < n ? "Header" : "Content") + i % n);
            child.AddComponent<RectTransform>();
            child.transform.SetParent(go.transform, false);
            Build(child, typeof(GameObject), new[] { i < n ? "Button" : "VerticalLayoutGroup" }, depth + 1);
        }
    }

    // N children, each with the components named after the count (children:N:Type:Type)
    static void Children(GameObject go, string[] spec, int depth)
    {
        for (int i = 0; i < int.Parse(spec[0]); i++)
        {
            var child = new GameObject(go.name + " " + i);
            child.AddComponent<RectTransform>();
            child.transform.SetParent(go.transform, false);
            Build(child, typeof(GameObject), spec.Skip(1), depth + 1);
        }
    }

    static Object Pick(GameObject go, Type type) =>
        type == typeof(GameObject) ? go : type == typeof(Transform) ? go.transform : (Object)go.GetComponent(type);

    static Type Concrete(Type type)
    {
        if (type == typeof(Graphic)) return typeof(Image);
        if (type == typeof(Renderer)) return typeof(MeshRenderer);
        if (type == typeof(Collider)) return typeof(SphereCollider);
        if (type == typeof(Selectable)) return typeof(Button);
        if (type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour)) return typeof(Transform);
        return type;
    }

    static Object Asset(Type type, string name)
    {
        if (type == typeof(Texture)) type = typeof(Texture2D);
        var asset = type == typeof(Texture2D) ? new Texture2D(2, 2) : (Object)Activator.CreateInstance(type, true);
        asset.name = name;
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

    static Type FindType(string name) =>
        typeof(ProjectController).Assembly.GetType(name) ?? typeof(Object).Assembly.GetTypes().FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
}
