// Stand-in for the Unity engine's object model (UnityEngine): Object, GameObject, Component,
// Transform, Behaviour and MonoBehaviour. Not Unity: a plain stand-in that lets the scripts run,
// with the lifecycle that they rely on; Player (Player.cs) runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary>A destroyed object compares equal to null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        /// <summary>
        /// Equals compares references only, so a destroyed object's Equals(null) is false here,
        /// while in Unity it is true, as == already is in this stub.
        /// </summary>
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Gives the bare name, where Unity's ToString adds the type in brackets after it.
        /// </summary>
        public override string ToString() => name;

        /// <summary>Clones a prefab's hierarchy, placed at the scene's root and woken.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject clone = Cloner.Clone(source, map);
            clone.name = source.name + "(Clone)";
            Player.roots.Add(clone);
            Player.Wake(clone);
            return (T)map[original];
        }

        /// <summary>Destroys at the end of the frame, or t seconds of game time later.</summary>
        public static void Destroy(Object obj, float t = 0)
        {
            if (obj != null) Player.destroyQueue.Add((obj, Time.time + t));
        }

        public static void DestroyImmediate(Object obj) => Player.DestroyNow(obj);

        /// <summary>There are no scene loads here, so every object already outlives them.</summary>
        public static void DontDestroyOnLoad(Object target) { }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        /// <summary>Set on a registered prefab: it stays out of the scene and never wakes.</summary>
        internal bool asset;

        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            // Every object gets a RectTransform here, where Unity gives a new GameObject a plain
            // Transform.
            transform = new RectTransform();
            Attach(transform);
            if (inScene) Player.roots.Add(this);
        }

        internal void Attach(Component c) { c.gameObject = this; components.Add(c); }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool InScene
        {
            get
            {
                Transform t = transform;
                while (t.parent != null) t = t.parent;
                return !destroyed && !t.gameObject.asset && Player.roots.Contains(t.gameObject);
            }
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Player.Wake(this);
            return c;
        }

        public void SetActive(bool value)
        {
            active = value;
            if (value) Player.Wake(this);
        }

        /// <summary>The first active object in the scene with this name.</summary>
        public static GameObject Find(string name) =>
            Player.AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        /// <summary>Calls the named method on every script of this object that has it.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
            {
                if (value == null) Player.Send(c, methodName);
                else Player.Send(c, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        [NonSerialized] GameObject owner;
        public GameObject gameObject { get => owner; internal set => owner = value; }
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }
        public T GetComponent<T>() => owner.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field, so setting enabled runs no code; in Unity it is a property, and a change
        /// calls the script's OnEnable or OnDisable.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Player.StartCoroutine(this, routine, null);

        /// <summary>Starts the method of that name, private ones included, as a coroutine.</summary>
        public Coroutine StartCoroutine(string methodName) =>
            Player.StartCoroutine(this, (IEnumerator)Player.Method(GetType(), methodName).Invoke(this, null), methodName);

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Player.coroutines)
                if (c.owner == this && c.methodName == methodName) c.done = true;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal float resumeAt;
        internal bool realtime;
        internal int lastFrame;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent => parentT;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Quaternion rotation => parentT == null ? localRotation : parentT.rotation * localRotation;
        public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);

        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.position + parentT.rotation * Vector3.Scale(parentT.lossyScale, localPosition);
            set
            {
                if (parentT == null) { localPosition = value; return; }
                Vector3 s = parentT.lossyScale, v = Quaternion.Inverse(parentT.rotation) * (value - parentT.position);
                localPosition = new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
            }
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        /// <summary>Keeps the world position, rotation and scale unless worldPositionStays is false.</summary>
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (parentT != null) parentT.children.Remove(this);
            else Player.roots.Remove(gameObject);
            parentT = p;
            if (p != null) p.children.Add(this);
            else Player.roots.Add(gameObject);
            if (worldPositionStays)
            {
                position = pos;
                localRotation = p == null ? rot : Quaternion.Inverse(p.rotation) * rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
        }

        public void SetAsFirstSibling() => MoveSibling(0);
        public void SetAsLastSibling() => MoveSibling(-1);
        void MoveSibling(int index)
        {
            List<Transform> list = parentT != null ? parentT.children : null;
            // A root object keeps its place here, while Unity reorders root objects among the
            // scene's roots too.
            if (list == null) return;
            list.Remove(this);
            list.Insert(index < 0 ? list.Count : index, this);
        }

        internal void Link(Transform p) { parentT = p; p.children.Add(this); }
    }

    public class RectTransform : Transform { }

    /// <summary>Copies a prefab's hierarchy, as Instantiate does.</summary>
    static class Cloner
    {
        internal static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var pairs = new List<(Component, Component)>();
            GameObject root = CloneTree(source, map, pairs);
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            return root;
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name, false) { active = src.active };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localScale = src.transform.localScale;
            go.transform.localRotation = src.transform.localRotation;
            foreach (Component c in src.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in src.transform.children)
                CloneTree(child.gameObject, map, pairs).transform.Link(go.transform);
            return go;
        }

        /// <summary>Public fields of scripts, every field of the engine's own components.</summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public |
                                              System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    // Only public fields of scripts are copied, so a private script field marked
                    // SerializeField keeps its default in the clone, unlike Unity, which copies
                    // it.
                    if ((f.IsPublic || t.Assembly == typeof(Object).Assembly) && !f.IsNotSerialized)
                        f.SetValue(to, Map(f.GetValue(from), map));
                }
            }
        }

        /// <summary>References into the prefab point at the clone's own parts; lists and arrays are copied.</summary>
        internal static object Map(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case Object o:
                    return map.TryGetValue(o, out Object m) ? m : o;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Map(a.GetValue(i), map), i);
                    return arr;
                case IList list when v.GetType().IsGenericType:
                    var copy = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object item in list) copy.Add(Map(item, map));
                    return copy;
                case Delegate d:
                    return d.Target is Object target && map.TryGetValue(target, out Object mt)
                        ? Delegate.CreateDelegate(d.GetType(), mt, d.Method) : d;
                case Events.UnityEvent e:
                    return e.Clone(x => Map(x, map));
                default:
                    return v;
            }
        }
    }
}
