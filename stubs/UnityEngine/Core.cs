// Stand-in for the game engine's object model: UnityEngine.Object (destroyed objects equal null),
// GameObject (components, hierarchy, activation, Find by path, SendMessage), Component, Behaviour,
// MonoBehaviour (coroutines), ScriptableObject and the attributes the scripts use. The frame loop
// that drives the lifecycle messages is in Loop.cs (UnityEngine.Engine); cloning in Instantiate.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int s_nextId;
        private static readonly List<Object> s_live = new List<Object>();

        private readonly int m_id;
        private string m_name = "";
        internal bool m_destroyed;

        public Object()
        {
            m_id = System.Threading.Interlocked.Increment(ref s_nextId);
            lock (s_live) s_live.Add(this);
        }

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return m_name; }
        internal virtual void SetName(string value) { m_name = value; }

        public int GetInstanceID() { return m_id; }

        /// <summary>The live (not destroyed) objects, in creation order.</summary>
        internal static List<Object> LiveObjects()
        {
            lock (s_live) return new List<Object>(s_live);
        }

        internal void MarkDestroyed()
        {
            if (m_destroyed) return;
            lock (s_live) s_live.RemoveAll(o => ReferenceEquals(o, this));
            m_destroyed = true;
        }

        private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return this == (Object)other;
        }

        public override int GetHashCode() { return m_id; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        /// <summary>Destroys at the end of the current frame step, or t seconds later.</summary>
        public static void Destroy(Object obj, float t = 0)
        {
            if (IsNull(obj)) return;
            Engine.ScheduleDestroy(obj, t);
        }

        /// <summary>
        /// Unity moves the target's root GameObject into a scene that survives scene loads; this
        /// stub ignores the target.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            // Scene loads keep every object here (SceneManager.LoadScene only renames the scene).
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_isAsset;
        /// <summary>Whether the lifecycle has seen this object as active in the hierarchy.</summary>
        internal bool m_lifecycleActive;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            base.SetName(name);
            m_isAsset = Resources.s_loadingAsset;
            Transform t = new Transform();
            t.m_gameObject = this;
            m_components.Add(t);
            Engine.RegisterGameObject(this);
            m_lifecycleActive = activeInHierarchy;
        }

        public Transform transform { get { return (Transform)m_components[0]; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return m_activeSelf; } }

        /// <summary>Active itself and all its parents, and in the scene (assets are never active).</summary>
        public bool activeInHierarchy
        {
            get
            {
                if (m_isAsset || m_destroyed) return false;
                for (Transform t = transform; t != null; t = t.m_parent)
                    if (!t.m_gameObject.m_activeSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            m_activeSelf = value;
            Engine.RefreshActive(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (m_destroyed) throw new InvalidOperationException("AddComponent on a destroyed GameObject");
            if (componentType == typeof(Transform)) return transform;
            if (componentType == typeof(RectTransform)) return ReplaceTransform();
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { req.m_Type0 })
                    if (t != null && GetComponent(t) == null)
                        AddComponent(t);
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_gameObject = this;
            m_components.Add(c);
            if (m_lifecycleActive) Engine.Activate(c);
            return c;
        }

        /// <summary>Swaps the plain Transform for a RectTransform, keeping parent, children and values.</summary>
        private RectTransform ReplaceTransform()
        {
            Transform old = transform;
            RectTransform rt = old as RectTransform;
            if (rt != null) return rt;
            rt = new RectTransform();
            rt.m_gameObject = this;
            rt.m_localPosition = old.m_localPosition;
            rt.m_localRotation = old.m_localRotation;
            rt.m_localScale = old.m_localScale;
            rt.m_parent = old.m_parent;
            if (old.m_parent != null)
                old.m_parent.m_children[old.m_parent.m_children.FindIndex(c => ReferenceEquals(c, old))] = rt;
            rt.m_children.AddRange(old.m_children);
            foreach (Transform child in rt.m_children) child.m_parent = rt;
            m_components[0] = rt;
            old.MarkDestroyed();
            return rt;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
                if (c is T) return (T)(object)c;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_components)
                if (c is T) list.Add((T)(object)c);
            return list.ToArray();
        }

        /// <summary>On this object first, then depth first on its active children.</summary>
        public T GetComponentInChildren<T>()
        {
            // Unity returns a component only when it is on an active GameObject, this object
            // included; this stub returns this object's own component even when the object is
            // inactive, and checks only each child's own active flag while descending.
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in transform.m_children)
            {
                if (!child.m_gameObject.m_activeSelf) continue;
                found = child.m_gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        /// <summary>Calls the method of that name (any access) on every MonoBehaviour here.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (Component c in new List<Component>(m_components))
            {
                if (!(c is MonoBehaviour) || c.m_destroyed) continue;
                for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    MethodInfo m = FindReceiver(t, methodName, value);
                    if (m == null) continue;
                    received = true;
                    try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value }); }
                    catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
                    break;
                }
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        private static MethodInfo FindReceiver(Type t, string name, object value)
        {
            MethodInfo noArgs = null;
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (m.Name != name) continue;
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
                    return m;
                if (ps.Length == 0) noArgs = m;
            }
            return noArgs;
        }

        /// <summary>
        /// An active scene object by name, or by path "a/b" from a root object; inactive objects and
        /// assets are skipped.
        /// </summary>
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split('/');
                foreach (GameObject root in Engine.SceneRoots())
                {
                    if (!root.m_activeSelf || root.name != parts[0]) continue;
                    Transform t = root.transform;
                    for (int i = 1; i < parts.Length && t != null; i++)
                    {
                        Transform next = null;
                        foreach (Transform child in t.m_children)
                            if (child.m_gameObject.m_activeSelf && child.name == parts[i]) { next = child; break; }
                        t = next;
                    }
                    if (t != null) return t.m_gameObject;
                }
                return null;
            }
            foreach (GameObject root in Engine.SceneRoots())
            {
                GameObject found = FindActive(root, name);
                if (found != null) return found;
            }
            return null;
        }

        private static GameObject FindActive(GameObject go, string name)
        {
            if (!go.m_activeSelf) return null;
            if (go.name == name) return go;
            foreach (Transform child in go.transform.m_children)
            {
                GameObject found = FindActive(child.m_gameObject, name);
                if (found != null) return found;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }

        public Transform transform { get { return m_gameObject.transform; } }

        internal override string GetName() { return m_gameObject != null ? m_gameObject.name : base.GetName(); }
        internal override void SetName(string value) { if (m_gameObject != null) m_gameObject.name = value; else base.SetName(value); }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                Engine.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled { get { return m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;
        internal bool m_started;
        /// <summary>OnEnable was sent and OnDisable not yet.</summary>
        internal bool m_enabledState;

        /// <summary>
        /// Runs the routine up to its first yield now, then on the frame loop. An inactive object
        /// can't start coroutines (the engine logs an error and returns null).
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (m_destroyed || !m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Engine.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines() { Engine.StopCoroutines(this); }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            // Unity's CreateInstance sends Awake and OnEnable to the new object; here only the
            // constructor runs.
            return (T)Activator.CreateInstance(typeof(T), true);
        }
    }

    public class YieldInstruction
    {
    }

    /// <summary>A running coroutine; yield it to wait until it has finished.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal object m_wait;
        internal double m_waitUntil;
        internal int m_waitFrame;
        internal bool m_done;

        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    /// <summary>Yielded, it holds the coroutine while keepWaiting is true.</summary>
    public abstract class CustomYieldInstruction
    {
        /// <summary>
        /// Unity's CustomYieldInstruction implements IEnumerator, with MoveNext returning
        /// keepWaiting; this stub implements no interface, so it cannot be passed where an
        /// IEnumerator is expected.
        /// </summary>
        public abstract bool keepWaiting { get; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// Unity's RequireComponent also has constructors for two and three types, kept in m_Type1
        /// and m_Type2; this stub holds a single type, so AddComponent adds at most one required
        /// component per attribute.
        /// </summary>
        public Type m_Type0;

        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    /// <summary>
    /// Unity's attribute also carries fileName, menuName and order; this stub has none of them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
    }
}

namespace UnityEngineInternal
{
    public enum TypeInferenceRules
    {
        /// <summary>
        /// Unity's enum has further rules besides this one; this stub defines only this value.
        /// </summary>
        ArrayOfTypeReferencedByFirstArgument,
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class TypeInferenceRuleAttribute : Attribute
    {
        /// <summary>
        /// Unity's attribute keeps the rule as a string and returns it from ToString; this stub
        /// ignores the argument.
        /// </summary>
        public TypeInferenceRuleAttribute(TypeInferenceRules rule) { }
    }
}
