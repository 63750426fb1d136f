// Stand-in for the game engine's player loop, driven by an explicit frame step
// (UnityEngine.Engine.Step), plus UnityEngine.Time, Debug and Application. The lifecycle messages
// (Awake, OnEnable, Start, Update, OnGUI, OnDisable, OnDestroy) are private methods
// found by reflection, as the engine finds them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The frame loop: Step runs one frame (Start, Update, coroutines, OnGUI, tweens, deferred
    /// destroys).
    /// </summary>
    public static class Engine
    {
        internal static double s_time;
        internal static float s_deltaTime;
        internal static int s_frameCount;

        private static readonly List<GameObject> s_gameObjects = new List<GameObject>();
        private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, double>> s_pendingDestroy = new List<KeyValuePair<Object, double>>();
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        /// <summary>True until Application.Quit() is called.</summary>
        public static bool IsRunning { get; internal set; } = true;

        /// <summary>One frame of deltaTime seconds.</summary>
        public static void Step(float deltaTime = 1f / 30)
        {
            s_frameCount++;
            s_time += deltaTime;
            s_deltaTime = deltaTime;

            List<MonoBehaviour> behaviours = ActiveBehaviours();
            foreach (MonoBehaviour mb in behaviours)
            {
                if (mb.m_started || !Alive(mb)) continue;
                mb.m_started = true;
                Send(mb, "Start");
            }
            // Only Start and Update are sent in a frame here; Unity also sends FixedUpdate and
            // LateUpdate, which this loop never calls.
            foreach (MonoBehaviour mb in behaviours)
                if (mb.m_started && Alive(mb)) Send(mb, "Update");

            RunCoroutines();

            // OnGUI is sent once per frame here; Unity sends it several times a frame, once per
            // GUI event such as layout and repaint.
            foreach (MonoBehaviour mb in ActiveBehaviours())
                if (Alive(mb)) Send(mb, "OnGUI");

            try { DG.Tweening.DOTween.ManualUpdate(deltaTime); }
            catch (Exception e) { Debug.LogException(e); }

            RunDestroys();
            Input.EndFrame();
        }

        private static bool Alive(MonoBehaviour mb)
        {
            return !mb.m_destroyed && mb.m_enabled && mb.m_gameObject.m_lifecycleActive;
        }

        // ---- scene ----

        internal static void RegisterGameObject(GameObject go) { s_gameObjects.Add(go); }

        /// <summary>Root objects of the scene (not assets), in creation order.</summary>
        internal static List<GameObject> SceneRoots()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in s_gameObjects)
                if (!go.m_destroyed && !go.m_isAsset && go.transform.m_parent == null) roots.Add(go);
            return roots;
        }

        /// <summary>Enabled behaviours of active scene objects, depth first in hierarchy order.</summary>
        private static List<MonoBehaviour> ActiveBehaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject root in SceneRoots()) Collect(root, list);
            return list;
        }

        private static void Collect(GameObject go, List<MonoBehaviour> list)
        {
            if (!go.m_lifecycleActive) return;
            foreach (Component c in go.m_components)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.m_enabled && mb.m_awoken) list.Add(mb);
            }
            foreach (Transform child in go.transform.m_children) Collect(child.m_gameObject, list);
        }

        // ---- lifecycle ----

        /// <summary>Sends Awake/OnEnable or OnDisable where the active-in-hierarchy state changed, down the tree.</summary>
        internal static void RefreshActive(GameObject go)
        {
            if (go.m_destroyed) return;
            bool now = go.activeInHierarchy;
            if (now != go.m_lifecycleActive)
            {
                go.m_lifecycleActive = now;
                foreach (Component c in new List<Component>(go.m_components))
                {
                    if (now) Activate(c);
                    else Deactivate(c);
                }
            }
            foreach (Transform child in new List<Transform>(go.transform.m_children))
                RefreshActive(child.m_gameObject);
        }

        internal static void Activate(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) return;
            if (!mb.m_awoken)
            {
                mb.m_awoken = true;
                Send(mb, "Awake");
            }
            if (mb.m_enabled && !mb.m_enabledState && !mb.m_destroyed && mb.m_gameObject.m_lifecycleActive)
            {
                mb.m_enabledState = true;
                Send(mb, "OnEnable");
            }
        }

        private static void Deactivate(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || !mb.m_enabledState) return;
            mb.m_enabledState = false;
            Send(mb, "OnDisable");
            // Disabling a behaviour also reaches this method through EnabledChanged, so its
            // coroutines stop. In Unity they keep running after enabled is set to false, and stop
            // only when the GameObject is deactivated or the behaviour is destroyed.
            StopCoroutines(mb);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.m_gameObject == null || !b.m_gameObject.m_lifecycleActive || b.m_destroyed) return;
            if (b.m_enabled) Activate(b);
            else Deactivate(b);
        }

        /// <summary>Calls the parameterless message method if the type has one; exceptions are logged.</summary>
        private static void Send(Object target, string message)
        {
            MethodInfo m = FindMessage(target.GetType(), message);
            if (m == null) return;
            try
            {
                object ret = m.Invoke(target, null);
                IEnumerator routine = ret as IEnumerator;
                MonoBehaviour mb = target as MonoBehaviour;
                if (routine != null && mb != null) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        private static MethodInfo FindMessage(Type type, string message)
        {
            Dictionary<string, MethodInfo> byName;
            if (!s_messages.TryGetValue(type, out byName))
                s_messages[type] = byName = new Dictionary<string, MethodInfo>();
            MethodInfo found;
            if (byName.TryGetValue(message, out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                found = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            byName[message] = found;
            return found;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine();
            c.m_owner = owner;
            c.m_routine = routine;
            s_coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_coroutines)
                if (ReferenceEquals(c.m_owner, owner)) c.m_done = true;
        }

        /// <summary>Runs the routine to its next yield and records what it waits for.</summary>
        private static void Advance(Coroutine c)
        {
            try
            {
                if (!c.m_routine.MoveNext())
                {
                    Finish(c);
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                Finish(c);
                return;
            }
            object wait = c.m_routine.Current;
            c.m_waitFrame = s_frameCount + 1;
            WaitForSeconds seconds = wait as WaitForSeconds;
            if (seconds != null) c.m_waitUntil = s_time + seconds.m_Seconds;
            IEnumerator nested = wait as IEnumerator;
            if (nested != null)
                wait = StartCoroutine(c.m_owner, nested);
            c.m_wait = wait;
        }

        /// <summary>Ends the coroutine; one that waits for it goes on in the same frame.</summary>
        private static void Finish(Coroutine c)
        {
            c.m_done = true;
            foreach (Coroutine waiting in s_coroutines.ToArray())
                if (!waiting.m_done && ReferenceEquals(waiting.m_wait, c) && waiting.m_owner.m_gameObject.m_lifecycleActive && !waiting.m_owner.m_destroyed)
                    Advance(waiting);
        }

        private static bool Ready(Coroutine c)
        {
            object wait = c.m_wait;
            if (wait is WaitForSeconds) return s_time >= c.m_waitUntil - 1e-6;
            CustomYieldInstruction custom = wait as CustomYieldInstruction;
            if (custom != null) return !custom.keepWaiting;
            Coroutine child = wait as Coroutine;
            if (child != null) return child.m_done;
            // Any other yielded value resumes in the next frame's coroutine pass. In Unity,
            // WaitForEndOfFrame and WaitForFixedUpdate resume at other points of the frame.
            return s_frameCount >= c.m_waitFrame;
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine c in new List<Coroutine>(s_coroutines))
            {
                if (c.m_done) continue;
                MonoBehaviour owner = c.m_owner;
                if (owner.m_destroyed || !owner.m_gameObject.m_lifecycleActive)
                {
                    c.m_done = true;
                    continue;
                }
                if (Ready(c)) Advance(c);
            }
            s_coroutines.RemoveAll(c => c.m_done);
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float t)
        {
            s_pendingDestroy.Add(new KeyValuePair<Object, double>(obj, s_time + Math.Max(0f, t)));
        }

        private static void RunDestroys()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                List<Object> due = new List<Object>();
                s_pendingDestroy.RemoveAll(p =>
                {
                    if (p.Value > s_time + 1e-6) return false;
                    due.Add(p.Key);
                    return true;
                });
                if (due.Count == 0) return;
                foreach (Object o in due) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                SendDestroyMessages(go);
                Transform parent = go.transform.m_parent;
                if (parent != null) parent.m_children.RemoveAll(c => ReferenceEquals(c, go.transform));
                MarkTree(go);
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                if (comp is Transform)
                {
                    Debug.LogError("Destroying the transform component is not allowed.");
                    return;
                }
                SendDestroyMessages(comp);
                comp.m_gameObject.m_components.RemoveAll(c => ReferenceEquals(c, comp));
                comp.MarkDestroyed();
                return;
            }
            obj.MarkDestroyed();
        }

        private static void SendDestroyMessages(GameObject go)
        {
            foreach (Component c in new List<Component>(go.m_components)) SendDestroyMessages(c);
            foreach (Transform child in new List<Transform>(go.transform.m_children)) SendDestroyMessages(child.m_gameObject);
        }

        private static void SendDestroyMessages(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) return;
            Deactivate(mb);
            StopCoroutines(mb);
            if (mb.m_awoken) Send(mb, "OnDestroy");
        }

        private static void MarkTree(GameObject go)
        {
            foreach (Transform child in go.transform.m_children) MarkTree(child.m_gameObject);
            foreach (Component c in go.m_components) c.MarkDestroyed();
            go.MarkDestroyed();
            s_gameObjects.RemoveAll(g => ReferenceEquals(g, go));
        }
    }

    public static class Time
    {
        public static float time { get { return (float)Engine.s_time; } }
        public static float deltaTime { get { return Engine.s_deltaTime; } }
        /// <summary>
        /// A constant with no setter; Unity's fixedDeltaTime can be set, and 0.02 is only its
        /// default.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        /// <summary>
        /// Equal to Time.time here. In Unity it is the start time of the latest fixed step, so it
        /// moves in fixedDeltaTime increments.
        /// </summary>
        public static float fixedTime { get { return (float)Engine.s_time; } }
    }

    /// <summary>Each log is one write to Console.Out; warnings and errors carry their level.</summary>
    public static class Debug
    {
        private static readonly object s_lock = new object();

        private static void Write(string prefix, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            lock (s_lock) Console.Out.WriteLine(prefix + text);
        }

        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogException(Exception exception) { Write("Exception: ", exception); }
    }

    public enum NetworkReachability
    {
        NotReachable,
        /// <summary>
        /// This member is 1 here because the carrier-network member is absent; in Unity,
        /// ReachableViaLocalAreaNetwork is 2.
        /// </summary>
        ReachableViaLocalAreaNetwork,
    }

    public static class Application
    {
        /// <summary>Stops the frame loop: Engine.IsRunning becomes false.</summary>
        public static void Quit()
        {
            // Only logs a line and clears the flag; Unity also sends OnApplicationQuit to
            // behaviours, and this stub does not.
            Debug.Log("Application.Quit");
            Engine.IsRunning = false;
        }

        /// <summary>The folder "StreamingAssets" beside the running assembly.</summary>
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        /// <summary>A local network.</summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
    }
}
