// Stand-in for the Unity engine's object model: UnityEngine.Object, GameObject, Component,
// Behaviour and MonoBehaviour. Lifecycle, frames and coroutines live in Runtime.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }

        internal Object ShallowCopy() => (Object)MemberwiseClone();
        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// The type part uses the short type name here, whereas Unity's ToString writes the full
        /// type name with its namespace, as in "Main Camera (UnityEngine.Camera)".
        /// </summary>
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static void Destroy(Object obj) => Runtime.Destroy(obj, false);
        public static void DestroyImmediate(Object obj) => Runtime.Destroy(obj, true);

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Runtime.Clone(original, parent);

        public static Object[] FindObjectsOfType(Type type, bool includeInactive)
        {
            var found = Runtime.AllSceneObjects().Where(g => includeInactive || g.activeInHierarchy)
                .SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
            var result = (Object[])Array.CreateInstance(type, found.Length);
            Array.Copy(found, result, found.Length);
            return result;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public override string name { get => go.name; set => go.name = value; }

        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
        public void SendMessage(string methodName) => go.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        internal bool enabledSelf = true;
        internal bool awoken, started, onEnableCalled, listed;

        public bool enabled
        {
            get => enabledSelf;
            set { if (enabledSelf != value) { enabledSelf = value; Runtime.Refresh(this); } }
        }
        public bool isActiveAndEnabled => enabledSelf && go.activeInHierarchy && !go.isAsset;
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine) => Runtime.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == (value == null ? 0 : 1))
                ?? GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(x => x.Name == methodName);
            if (m == null || m.GetParameters().Length > 1 || (value != null && m.GetParameters().Length == 0))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return Runtime.StartCoroutine(this, routine, methodName);
        }
        public void StopCoroutine(string methodName)
        {
            foreach (var c in coroutines.Where(c => c.methodName == methodName).ToList()) c.Stop();
        }
        public void StopCoroutine(Coroutine routine) => routine?.Stop();
        public void StopAllCoroutines()
        {
            foreach (var c in coroutines.ToList()) c.Stop();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfState = true;
        internal bool isAsset;
        /// <summary>
        /// The tag is a plain field here and takes any string, unlike Unity, whose tag setter
        /// throws when the tag is not defined in the project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            isAsset = Runtime.creatingAssets;
            AddComponent(typeof(Transform));
            if (!isAsset) Runtime.roots.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfState;
        public bool activeInHierarchy => !destroyed && activeSelfState && (transform.parentTransform == null || transform.parentTransform.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfState == value) return;
            activeSelfState = value;
            Runtime.ActiveChanged(this);
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>(false).FirstOrDefault();
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) =>
            Runtime.Hierarchy(this).Where(g => includeInactive || g.activeInHierarchy || isAsset)
                .SelectMany(g => g.components).Where(c => !c.destroyed).OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            if (type == typeof(RectTransform) && components.Count > 0 && components[0] is Transform old && !(old is RectTransform))
            {
                ((Transform)c).CopyFrom(old);
                components[0] = c;
                return c;
            }
            components.Add(c);
            Runtime.Added(c);
            return c;
        }

        public void SendMessage(string methodName) => Runtime.SendMessage(this, methodName, null, false);
        public void SendMessage(string methodName, object value) => Runtime.SendMessage(this, methodName, value, true);
    }
}
