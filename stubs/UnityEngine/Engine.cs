// The host side of the engine stand-in (not Unity's API): the Player and the tests register the scenes and step the
// frame loop. One frame: pending scene loads, Start, FixedUpdate, Update, coroutines, Invoke timers, LateUpdate, then
// the destroys that are due; Time moves on by FrameStep (scaled by Time.timeScale). An exception thrown by a script
// is printed and the loop goes on, as in Unity's player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace StandIn
{
    public static class Engine
    {
        public const float FrameStep = 0.02f;

        // Time is summed in doubles; a wait ends when it is reached within this much.
        const double Epsilon = 1e-6;

        public static string DataFolder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Data");

        public static string ResourcesFolder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static bool QuitRequested { get; set; }

        // The last URL Application.OpenURL was given (no browser here).
        public static string OpenedURL { get; set; }

        // The exceptions printed since the last Reset, as the player's log shows them.
        public static int ExceptionsLogged { get; set; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static int building;
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        static readonly List<KeyValuePair<UnityEngine.Object, double>> destroys = new List<KeyValuePair<UnityEngine.Object, double>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static int frame;
        static double fixedTime;

        sealed class PendingInvoke
        {
            internal MonoBehaviour target;
            internal MethodInfo method;
            internal double due;
            internal int frame;
        }

        // Build index = order of registration.
        public static void RegisterScene(string name, params object[] scripts) { SceneManager.Register(name, scripts); }

        public static void Step()
        {
            frame++;
            // Every frame is the same length here; in Unity deltaTime is the measured time of the
            // last frame.
            Time.deltaTime = FrameStep * Time.timeScale;
            Time.now += 0.02 * Time.timeScale; // FrameStep, summed as a double
            SceneManager.ProcessRequests();
            RunStarts();
            while (fixedTime + Time.fixedDeltaTime <= Time.now + Epsilon)
            {
                fixedTime += Time.fixedDeltaTime;
                SendAll("FixedUpdate");
            }
            SendAll("Update");
            RunCoroutines();
            RunInvokes();
            SendAll("LateUpdate");
            foreach (KeyValuePair<UnityEngine.Object, double> d in destroys.ToArray())
                if (d.Value <= Time.now + Epsilon)
                {
                    destroys.Remove(d);
                    DestroyNow(d.Key);
                }
            objects.RemoveAll(go => go.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        // Steps until Application.Quit or maxFrames; gives the number of frames run.
        public static int Run(int maxFrames)
        {
            int n = 0;
            while (!QuitRequested && n < maxFrames)
            {
                Step();
                n++;
            }
            return n;
        }

        // For tests: every object gone (no lifecycle on the dead), no scenes, the Java side new, Time at 0, PlayerPrefs read again, Random from a fixed seed.
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                    c.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            pendingStart.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            building = 0;
            SceneManager.Reset();
            Resources.Clear();
            AndroidJavaObject.ResetJava();
            frame = 0;
            fixedTime = 0;
            Time.now = 0;
            Time.timeScale = 1f;
            Time.fixedDeltaTime = FrameStep;
            Time.deltaTime = FrameStep;
            PlayerPrefs.Reload();
            // A fixed seed, so runs repeat; Unity's player starts from a seed that differs from
            // run to run.
            UnityEngine.Random.Reseed(0);
            QuitRequested = false;
            OpenedURL = null;
            ExceptionsLogged = 0;
        }

        // What the player sends every active script when the application loses (true) or gets back (false) the focus,
        // e.g. around Application.OpenURL on a phone.
        public static void SendApplicationPause(bool paused)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.destroyed || !mb.awoken || !mb.go.activeInHierarchy)
                    continue;
                MethodInfo m = FindMethod(mb.GetType(), "OnApplicationPause", 1);
                if (m != null)
                    Call(mb, m, new object[] { paused });
            }
        }

        internal static void Register(GameObject go)
        {
            go.sceneData = SceneManager.NewObjectScene();
            objects.Add(go);
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            for (int i = 0; i < objects.Count; i++)
                if (!objects[i].destroyed)
                    yield return objects[i];
        }

        // ---- messages

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            MethodInfo found;
            if (methods.TryGetValue(key, out found))
                return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == parameters)
                    {
                        found = m;
                        break;
                    }
            methods[key] = found;
            return found;
        }

        internal static void Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        static void Send(MonoBehaviour mb, string message)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, 0);
            if (m != null)
                Call(mb, m, null);
        }

        static void SendAll(string message)
        {
            // Scripts get each message in the order they were registered; Unity sets no order
            // between scripts unless the project's script execution order does.
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.started && mb.enabledState)
                    Send(mb, message);
        }

        // ---- lifecycle

        static bool Live(GameObject go) { return building == 0 && !go.isAsset && !go.destroyed; }

        // Awake once the object is active, then OnEnable if enabled; Start waits for the next frame's Start phase.
        internal static void Wake(MonoBehaviour mb)
        {
            if (!Live(mb.go) || mb.destroyed || !mb.go.activeInHierarchy)
                return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
                if (mb.destroyed || !mb.go.activeInHierarchy)
                    return;
            }
            if (mb.enabledFlag && !mb.enabledState)
            {
                mb.enabledState = true;
                Send(mb, "OnEnable");
                if (!mb.started)
                    pendingStart.Add(mb);
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.enabledState)
                return;
            mb.enabledState = false;
            Send(mb, "OnDisable");
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!Live(mb.go) || mb.destroyed)
                return;
            if (mb.enabledFlag)
                Wake(mb);
            else
                Disable(mb);
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (!Live(go) || go.activeInHierarchy == wasActive)
                return;
            if (wasActive)
                Sleep(go);
            else
                WakeTree(go);
        }

        static void WakeTree(GameObject go)
        {
            if (!go.activeInHierarchy)
                return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour)
                    Wake((MonoBehaviour)c);
            foreach (Transform child in go.transform.children.ToArray())
                WakeTree(child.go);
        }

        // The object went inactive: OnDisable, and its coroutines end (its Invoke timers go on, as in Unity).
        static void Sleep(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (ReferenceEquals(mb, null))
                    continue;
                Disable(mb);
                foreach (Coroutine co in coroutines)
                    if (co.owner == mb)
                        co.done = true;
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.go.activeFlag)
                    Sleep(child.go);
        }

        static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                MonoBehaviour[] list = pendingStart.ToArray();
                pendingStart.Clear();
                foreach (MonoBehaviour mb in list)
                    if (!mb.destroyed && !mb.started && mb.enabledState)
                    {
                        mb.started = true;
                        Send(mb, "Start");
                    }
            }
        }

        // ---- destroy

        internal static void QueueDestroy(UnityEngine.Object obj, float t)
        {
            if (!UnityEngine.Object.IsNull(obj))
                destroys.Add(new KeyValuePair<UnityEngine.Object, double>(obj, Time.now + t));
        }

        internal static void DestroyNow(UnityEngine.Object obj)
        {
            if (UnityEngine.Object.IsNull(obj))
                return;
            if (obj is GameObject)
                DestroyGameObject((GameObject)obj);
            else if (obj is Transform)
                Debug.LogError("Destroying the transform component is not allowed.");
            else if (obj is Component)
                DestroyComponent((Component)obj);
            else
                obj.destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            if (Live(go) && go.activeInHierarchy)
                Sleep(go);
            List<GameObject> tree = new List<GameObject>();
            Collect(go, tree);
            if (Live(go))
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour && ((MonoBehaviour)c).awoken)
                            Send((MonoBehaviour)c, "OnDestroy");
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                foreach (Component c in g.components)
                    c.destroyed = true;
            }
            Transform parent = go.transform.parentT;
            if (parent != null)
                parent.children.Remove(go.transform);
        }

        static void Collect(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.transform.children)
                Collect(child.go, tree);
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (!ReferenceEquals(mb, null) && Live(c.go))
            {
                Disable(mb);
                if (mb.awoken)
                    Send(mb, "OnDestroy");
            }
            c.destroyed = true;
            c.go.components.Remove(c);
        }

        // ---- coroutines and Invoke

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("Coroutine continue failure");
                return null;
            }
            if (!Live(mb.go) || !mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(mb, routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutine(Coroutine co)
        {
            if (co != null)
                co.done = true;
        }

        // Runs the coroutine up to its next wait.
        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    co.done = true;
                    Debug.LogException(e);
                    return;
                }
                if (co.done)
                    return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                        co.done = true;
                    continue;
                }
                object y = top.Current;
                co.readyFrame = frame + 1;
                co.resumeAt = 0;
                if (y is WaitForSeconds)
                {
                    co.resumeAt = Time.now + ((WaitForSeconds)y).seconds;
                    return;
                }
                if (y is Coroutine)
                {
                    if (((Coroutine)y).done)
                        continue;
                    co.waitFor = (Coroutine)y;
                    return;
                }
                if (y is IEnumerator)
                {
                    co.stack.Push((IEnumerator)y);
                    continue;
                }
                return;
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done)
                    continue;
                if (co.owner.destroyed)
                {
                    co.done = true;
                    continue;
                }
                if (co.waitFor != null)
                {
                    if (!co.waitFor.done)
                        continue;
                    co.waitFor = null;
                }
                else if (frame < co.readyFrame || Time.now + Epsilon < co.resumeAt)
                    continue;
                Advance(co);
            }
            coroutines.RemoveAll(co => co.done);
        }

        internal static void Invoke(MonoBehaviour mb, string methodName, float time)
        {
            MethodInfo m = FindMethod(mb.GetType(), methodName, 0);
            if (m == null)
            {
                Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            invokes.Add(new PendingInvoke { target = mb, method = m, due = Time.now + time, frame = frame + 1 });
        }

        static void RunInvokes()
        {
            foreach (PendingInvoke p in invokes.ToArray())
            {
                if (p.target.destroyed)
                    invokes.Remove(p);
                else if (frame >= p.frame && Time.now + Epsilon >= p.due)
                {
                    invokes.Remove(p);
                    Call(p.target, p.method, null);
                }
            }
        }
    }
}
