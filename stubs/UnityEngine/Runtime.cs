// Stand-in for the Unity engine's player loop: lifecycle messages, frames, coroutines, deferred
// destroys, Instantiate cloning, Unity's serializer defaults and SendMessage.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// An operation is done from the start unless set otherwise, so waiting on one takes no
        /// frames, while in Unity loads and similar operations finish over later frames.
        /// </summary>
        public virtual bool isDone { get; internal set; } = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float resumeAt;
        internal int yieldFrame;
        internal bool yieldedAtEnd, done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner; this.methodName = methodName;
            stack.Push(routine);
        }

        internal void Stop() { done = true; stack.Clear(); owner.coroutines.Remove(this); }

        internal bool Ready(bool endOfFrame)
        {
            switch (wait)
            {
                case WaitForEndOfFrame _: return endOfFrame && (!yieldedAtEnd || Runtime.frameCount > yieldFrame);
                case WaitForSeconds _: return !endOfFrame && Time.time >= resumeAt;
                case Coroutine c: return !endOfFrame && c.done;
                case AsyncOperation op: return !endOfFrame && op.isDone;
                default: return !endOfFrame && Runtime.frameCount > yieldFrame;
            }
        }

        internal void Advance(bool atEndOfFrame)
        {
            while (!done)
            {
                if (stack.Count == 0) { Stop(); return; }
                bool moved;
                try { moved = stack.Peek().MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(); return; }
                if (!moved) { stack.Pop(); continue; }
                var current = stack.Peek().Current;
                if (current is IEnumerator nested) { stack.Push(nested); continue; }
                wait = current;
                yieldFrame = Runtime.frameCount;
                yieldedAtEnd = atEndOfFrame;
                if (current is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                return;
            }
        }
    }

    internal sealed class PlayerLoopContext : SynchronizationContext
    {
        readonly ConcurrentQueue<(SendOrPostCallback, object)> queue = new ConcurrentQueue<(SendOrPostCallback, object)>();
        public override void Post(SendOrPostCallback d, object state) => queue.Enqueue((d, state));
        /// <summary>
        /// Send runs the callback at once on whichever thread calls it, while Unity's context runs
        /// it directly only on the main thread and otherwise queues it and blocks until the player
        /// loop has run it.
        /// </summary>
        public override void Send(SendOrPostCallback d, object state) => d(state);
        public void Run()
        {
            for (int n = queue.Count; n > 0 && queue.TryDequeue(out var w); n--)
            {
                try { w.Item1(w.Item2); } catch (Exception e) { Debug.LogException(e); }
            }
        }
    }

    internal static class Runtime
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        internal static bool creatingAssets, loading;
        // the host's asset loader: a prefab is loaded on its first Instantiate
        internal static Action<GameObject> loadAsset;
        internal static int frameCount;
        internal static readonly List<string> errors = new List<string>();
        internal static PlayerLoopContext context = new PlayerLoopContext();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly Assembly engine = typeof(Runtime).Assembly;

        internal static void Reset()
        {
            roots.Clear(); behaviours.Clear(); pendingDestroy.Clear(); errors.Clear();
            creatingAssets = loading = false;
            frameCount = 0; Time.time = 0;
            Input.Reset();
            Screen.width = 1920; Screen.height = 1080;
            context = new PlayerLoopContext();
            SynchronizationContext.SetSynchronizationContext(context);
        }

        internal static IEnumerable<GameObject> Hierarchy(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToList())
                foreach (var g in Hierarchy(child.go)) yield return g;
        }

        internal static IEnumerable<GameObject> AllSceneObjects() => roots.ToList().SelectMany(Hierarchy);

        static MethodInfo Message(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return messages[(type, name)] = m;
        }

        internal static void Call(Component c, string name)
        {
            var m = Message(c.GetType(), name);
            if (m == null) return;
            try
            {
                var r = m.Invoke(c, null);
                if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e, null);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        // The lifecycle of one behaviour after its object, its activity or its enabled flag changed.
        internal static void Refresh(Behaviour b)
        {
            if (loading || b.destroyed || b.go.isAsset) return;
            if (!b.listed) { b.listed = true; behaviours.Add(b); }
            bool active = b.go.activeInHierarchy;
            if (!active && b is MonoBehaviour mb) mb.StopAllCoroutines();
            if (active && !b.awoken) { b.awoken = true; Call(b, "Awake"); }
            bool want = b.isActiveAndEnabled && b.awoken;
            if (want && !b.onEnableCalled) { b.onEnableCalled = true; Call(b, "OnEnable"); }
            else if (!want && b.onEnableCalled) { b.onEnableCalled = false; Call(b, "OnDisable"); }
        }

        internal static void Added(Component c)
        {
            if (c is Behaviour b) Refresh(b);
        }

        internal static void ActiveChanged(GameObject go)
        {
            foreach (var c in Hierarchy(go).SelectMany(g => g.components.ToList()).ToList())
                if (c is Behaviour b) Refresh(b);
        }

        internal static void SetAsset(GameObject go, bool asset)
        {
            foreach (var g in Hierarchy(go)) g.isAsset = asset;
        }

        // Scene load: every object built, then Awake/OnEnable as Unity does after loading a scene.
        internal static void EndLoad()
        {
            loading = false;
            foreach (var g in roots.ToList()) ActiveChanged(g);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.go.activeInHierarchy || owner.go.isAsset)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine, name);
            owner.coroutines.Add(c);
            c.Advance(false);
            return c;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var b in behaviours.OfType<MonoBehaviour>().ToList())
                foreach (var c in b.coroutines.ToList())
                    if (!c.done && !b.destroyed && c.Ready(endOfFrame)) c.Advance(endOfFrame);
        }

        /// <summary>
        /// No FixedUpdate, physics or rendering step runs here, unlike Unity's player loop.
        /// </summary>
        internal static void Frame()
        {
            frameCount++;
            Time.time += Time.deltaTime;
            foreach (var b in behaviours.ToList())
                if (!b.started && !b.destroyed && b.isActiveAndEnabled) { b.started = true; Call(b, "Start"); }
            foreach (var b in behaviours.ToList())
                if (b.started && !b.destroyed && b.isActiveAndEnabled) Call(b, "Update");
            context.Run();
            RunCoroutines(false);
            foreach (var b in behaviours.ToList())
                if (b.started && !b.destroyed && b.isActiveAndEnabled) Call(b, "LateUpdate");
            RunCoroutines(true);
            foreach (var o in pendingDestroy.ToList()) DestroyNow(o);
            pendingDestroy.Clear();
            Input.EndFrame();
        }

        internal static void Quit()
        {
            foreach (var b in behaviours.ToList()) Call(b, "OnApplicationQuit");
            foreach (var g in roots.ToList()) DestroyNow(g);
            PlayerPrefs.Save();
        }

        internal static void Destroy(Object obj, bool immediate)
        {
            if (Object.IsNull(obj)) return;
            if (immediate) DestroyNow(obj);
            else if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                var all = Hierarchy(go).ToList();
                foreach (var c in all.SelectMany(g => g.components).ToList()) EndComponent(c);
                var t = go.transform;
                if (t.parentTransform != null) t.parentTransform.children.Remove(t);
                roots.Remove(go);
                foreach (var g in all) g.destroyed = true;
            }
            else if (obj is Component c)
            {
                EndComponent(c);
                c.go.components.Remove(c);
            }
            else obj.destroyed = true;
            behaviours.RemoveAll(b => b.destroyed);
        }

        static void EndComponent(Component c)
        {
            if (c is Behaviour b)
            {
                if (b.onEnableCalled) { b.onEnableCalled = false; Call(b, "OnDisable"); }
                if (b.awoken) Call(b, "OnDestroy");
                if (b is MonoBehaviour mb) mb.StopAllCoroutines();
            }
            c.destroyed = true;
        }

        internal static void SendMessage(GameObject go, string name, object value, bool hasValue)
        {
            foreach (var c in go.components.OfType<MonoBehaviour>().ToList())
            {
                var methods = new List<MethodInfo>();
                for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    methods.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name));
                var fit = methods.FirstOrDefault(m => m.GetParameters().Length == 1 && hasValue &&
                              (value == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
                          ?? methods.FirstOrDefault(m => m.GetParameters().Length == 0);
                if (fit == null) continue;
                try { fit.Invoke(c, fit.GetParameters().Length == 0 ? null : new[] { value }); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                // Unity's SendMessage calls the method on every MonoBehaviour of the object that
                // has it, but this stub stops after the first component with a fitting method.
                return;
            }
            Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // Instantiate: clones a hierarchy with its components and remaps references inside it.
        internal static Object Clone(Object original, Transform parent)
        {
            if (!(original is GameObject) && !(original is Component))
            {
                var copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var rootGo = original is Component oc ? oc.go : (GameObject)original;
            if (rootGo.isAsset) loadAsset?.Invoke(rootGo);
            var map = new Dictionary<Object, Object>();
            bool wasLoading = loading, wasAssets = creatingAssets;
            loading = true; creatingAssets = true;
            var rootClone = CloneObject(rootGo, map);
            rootClone.name = rootGo.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            creatingAssets = wasAssets;
            bool asset = parent != null ? parent.go.isAsset : creatingAssets;
            SetAsset(rootClone, asset);
            var t = rootClone.transform;
            if (parent != null) { t.parentTransform = parent; parent.children.Add(t); }
            else if (!asset) roots.Add(rootClone);
            loading = wasLoading;
            ActiveChanged(rootClone);
            return map[original];
        }

        static GameObject CloneObject(GameObject from, Dictionary<Object, Object> map)
        {
            var to = new GameObject(from.name) { tag = from.tag, layer = from.layer };
            to.activeSelfState = from.activeSelfState;
            map[from] = to;
            foreach (var c in from.components)
            {
                if (c is Transform ft)
                {
                    var tt = ft is RectTransform ? to.AddComponent<RectTransform>() : to.transform;
                    tt.localPos = ft.localPos; tt.localRot = ft.localRot; tt.localScl = ft.localScl;
                    map[ft] = tt;
                }
                else map[c] = to.AddComponent(c.GetType());
            }
            foreach (var child in from.transform.children)
            {
                var cc = CloneObject(child.go, map);
                cc.transform.parentTransform = to.transform;
                to.transform.children.Add(cc.transform);
            }
            return to;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour fb) ((Behaviour)to).enabledSelf = fb.enabledSelf;
            if (from is RectTransform fr) { var tr = (RectTransform)to; tr.sizeDelta = fr.sizeDelta; tr.pivot = fr.pivot; }
            foreach (var f in Fields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map));
            ApplyDefaults(to);
        }

        static readonly Type[] core = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform) };

        // reflection read once per type: the fields Instantiate copies, and the serialized ones
        static readonly Dictionary<Type, FieldInfo[]> copied = new Dictionary<Type, FieldInfo[]>(), serialized = new Dictionary<Type, FieldInfo[]>(),
            plain = new Dictionary<Type, FieldInfo[]>();

        static FieldInfo[] Fields(Type type) => Cached(copied, type, t => t.Assembly == engine ? (Func<FieldInfo, bool>)(f => !f.IsInitOnly) : Serialized);

        static FieldInfo[] Cached(Dictionary<Type, FieldInfo[]> cache, Type type, Func<Type, Func<FieldInfo, bool>> keep)
        {
            if (cache.TryGetValue(type, out var fields)) return fields;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && !core.Contains(t) && t != typeof(object); t = t.BaseType)
                list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(keep(t)));
            return cache[type] = list.ToArray();
        }

        static bool Serialized(FieldInfo f) =>
            !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized &&
            (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && SerializableType(f.FieldType);

        static bool SerializableType(Type t)
        {
            if (t.IsArray) t = t.GetElementType();
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) t = t.GetGenericArguments()[0];
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) ||
                   (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsGenericType || t.Assembly == engine && t.IsValueType;
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return value;
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                    return na;
                case IList l when value.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var e in l) nl.Add(CopyValue(e, map));
                    return nl;
                case Events.UnityEventBase e: return e.CopyPersistent();
                case Delegate _: return null;
            }
            var type = value.GetType();
            if (type.IsValueType || (type.Attributes & TypeAttributes.Serializable) == 0 && type.Assembly != engine) return value;
            var copy = Activator.CreateInstance(type, true);
            foreach (var f in Cached(plain, type, t => f => true))
                f.SetValue(copy, CopyValue(f.GetValue(value), map));
            return copy;
        }

        // Unity's serializer: serialized class fields are never null, arrays and lists empty, strings "".
        internal static void ApplyDefaults(Component c)
        {
            if (c.GetType().Assembly != engine) Fill(c, c.GetType(), 0);
        }

        static void Fill(object target, Type type, int depth)
        {
            if (depth > 7) return;
            foreach (var f in Cached(serialized, type, t => Serialized))
            {
                var ft = f.FieldType;
                var v = f.GetValue(target);
                if (v == null)
                {
                    if (ft == typeof(string)) v = "";
                    else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (ft.IsGenericType) v = Activator.CreateInstance(ft);
                    else if (!typeof(Object).IsAssignableFrom(ft) && ft.IsClass && !ft.IsAbstract) v = Activator.CreateInstance(ft, true);
                    f.SetValue(target, v);
                }
                if (v == null || ft.IsPrimitive || ft.IsEnum || v is string || v is Object) continue;
                if (v is IList list)
                {
                    for (int i = 0; i < list.Count; i++)
                        if (list[i] != null && !(list[i] is Object) && !(list[i] is string) && !list[i].GetType().IsPrimitive && !list[i].GetType().IsEnum)
                            Fill(list[i], list[i].GetType(), depth + 1);
                }
                else if (!ft.IsValueType && ft.Assembly != engine) Fill(v, ft, depth + 1);
            }
        }
    }
}
