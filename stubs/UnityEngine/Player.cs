// Stand-in for the Unity player loop (UnityEngine): not Unity. It wakes and starts scripts, runs
// frames (fixed steps, physics, Update, OnGUI, coroutines, tweens, deferred destroys) and gives the
// host program its side: prefabs, contacts, application messages and a reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static float fixedTime;

        /// <summary>Frame length used by Run, in unscaled seconds.</summary>
        public const float FrameTime = 0.02f;
        /// <summary>Exceptions that scripts threw; logged and passed over, as in Unity.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Clears the scene, time, input, saved data and the SDK stand-ins' state.</summary>
        public static void Reset()
        {
            foreach (GameObject g in roots.ToArray()) DestroyNow(g);
            roots.Clear(); destroyQueue.Clear(); coroutines.Clear(); Exceptions.Clear();
            Time.Reset(); fixedTime = 0; Input.Reset(); GUI.Reset(); PlayerPrefs.DeleteAll(); Debug.Logs.Clear();
            Application.quitRequested = false;
            DG.Tweening.DOTween.KillAll();
            Vungle.Reset();
            Facebook.Unity.FB.Reset();
        }

        /// <summary>Makes go the prefab at this Resources path; build it after registering, so it never wakes.</summary>
        public static GameObject RegisterPrefab(string path, GameObject go)
        {
            go.asset = true;
            roots.Remove(go);
            Resources.prefabs[path] = go;
            return go;
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f; t += FrameTime) Frame(FrameTime);
        }

        public static void Frame(float dt)
        {
            Time.Advance(dt);
            foreach (MonoBehaviour m in Live().Where(m => !m.started && m.enabled))
            {
                m.started = true;
                if (Send(m, "Start") is IEnumerator routine) StartCoroutine(m, routine, null);
            }
            fixedTime += Time.deltaTime;
            while (fixedTime >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedTime -= Time.fixedDeltaTime;
                foreach (MonoBehaviour m in Running()) Send(m, "FixedUpdate");
                foreach (Rigidbody2D rb in Active<Rigidbody2D>()) rb.Step(Time.fixedDeltaTime);
            }
            // Only FixedUpdate, Update and OnGUI are sent each frame. LateUpdate is never called
            // here, unlike Unity, which calls it after Update.
            foreach (MonoBehaviour m in Running()) Send(m, "Update");
            foreach (MonoBehaviour m in Running()) Send(m, "OnGUI");
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.owner == null || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (c.lastFrame != Time.frameCount && (c.realtime ? Time.unscaledTime : Time.time) >= c.resumeAt - 1e-5f) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
            Guard(() => DG.Tweening.DOTween.Update(Time.deltaTime, Time.unscaledDeltaTime));
            Input.EndFrame();
            foreach (var d in destroyQueue.Where(d => d.at <= Time.time + 1e-5f).ToArray())
            {
                destroyQueue.Remove(d);
                DestroyNow(d.obj);
            }
        }

        /// <summary>Sends a 2D contact to both objects, each told of the other, as the physics engine does.</summary>
        public static void Contact(string message, GameObject a, GameObject b)
        {
            foreach (var (self, other) in new[] { (a, b), (b, a) })
            {
                // Only OnCollisionEnter2D gets a Collision2D; every other message gets the other
                // object's Collider2D. Unity passes a Collision2D to all the OnCollision…2D
                // messages.
                object arg = message == "OnCollisionEnter2D" ? new Collision2D(other) : (object)other.GetComponent<Collider2D>();
                self.SendMessage(message, arg);
            }
        }

        /// <summary>Sends a message with no argument, or one argument, to every live script.</summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour m in Live().ToList()) Send(m, message, args);
        }

        public static IEnumerable<GameObject> AllObjects()
        {
            var all = new List<GameObject>();
            void Walk(Transform t) { all.Add(t.gameObject); foreach (Transform c in t.children.ToArray()) Walk(c); }
            foreach (GameObject r in roots.ToArray()) Walk(r.transform);
            return all;
        }

        /// <summary>The components of that type on live, active objects, in scene order.</summary>
        public static List<T> Active<T>() => AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

        static List<MonoBehaviour> Live() => Active<MonoBehaviour>().Where(m => m.awoken).ToList();

        static List<MonoBehaviour> Running() => Live().Where(m => m.started && m.enabled).ToList();

        /// <summary>Wakes the scripts of go and its children once they are live and active.</summary>
        internal static void Wake(GameObject go)
        {
            if (!go.activeInHierarchy || !go.InScene) return;
            foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (m.awoken || m.destroyed) continue;
                m.awoken = true;
                // OnEnable is not sent after Awake here, unlike Unity, which sends it to an
                // enabled script right after Awake.
                Send(m, "Awake");
            }
            foreach (Transform c in go.transform.children.ToArray()) Wake(c.gameObject);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                foreach (Transform c in go.transform.children.ToArray()) DestroyNow(c.gameObject);
                // Only OnDestroy is sent. Unity also sends OnDisable to enabled scripts before it.
                foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToArray())
                    if (m.awoken) Send(m, "OnDestroy");
                foreach (Component c in go.components) c.destroyed = true;
                go.destroyed = true;
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour m && m.awoken) Send(m, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        /// <summary>The method of that name on the most derived class that declares it, private ones included.</summary>
        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                         .FirstOrDefault(mi => mi.Name == name && !mi.IsGenericMethod && mi.GetParameters().Length <= 1);
            return methods[(type, name)] = found;
        }

        internal static object Send(Component c, string name, params object[] args)
        {
            MethodInfo mi = Method(c.GetType(), name);
            if (mi == null || c.destroyed) return null;
            object result = null;
            Guard(() => result = mi.Invoke(c, mi.GetParameters().Length == 0 ? null : args.Take(1).ToArray()));
            return result;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.lastFrame = Time.frameCount;
            bool more = false;
            Guard(() => more = c.routine.MoveNext());
            if (!more) { c.done = true; return; }
            c.realtime = c.routine.Current is WaitForSecondsRealtime;
            // Any yield other than WaitForSeconds or WaitForSecondsRealtime gives resumeAt 0, so
            // the routine resumes next frame. Yielding a nested Coroutine therefore does not wait
            // for it to finish, unlike Unity.
            c.resumeAt = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds
                : c.routine.Current is WaitForSecondsRealtime r ? Time.unscaledTime + r.seconds : 0;
        }

        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Exceptions.Add(e);
                Debug.LogException(e);
            }
        }
    }
}
