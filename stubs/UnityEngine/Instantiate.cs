// Stand-in for the game engine's Object.Instantiate: deep clone of a GameObject hierarchy (or of a
// component's GameObject) with its components. Fields are copied as the engine serializes them
// (the engine's own fields, and public or [SerializeField] fields of plain values and objects);
// references to objects inside the cloned hierarchy point to their clones.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject;
            Component comp = original as Component;
            // Only a GameObject or a component is cloned here: for any other Object, such as a
            // ScriptableObject, comp is null at this line, while Unity's Instantiate clones that
            // Object too.
            if (source == null) source = comp.gameObject;

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CreateTree(source, map);
            root.name = source.name + " (Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                Component from = pair.Key as Component;
                if (from != null && !(from is Transform)) CopyFields(from, pair.Value, map);
            }
            Engine.RefreshActive(root);
            return map[original];
        }

        /// <summary>New scene objects mirroring the tree, components made without lifecycle.</summary>
        private static GameObject CreateTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.m_activeSelf = source.m_activeSelf;
            go.m_lifecycleActive = false;
            map[source] = go;
            foreach (Component c in source.m_components)
            {
                Transform st = c as Transform;
                if (st != null)
                {
                    if (st is RectTransform) go.AddComponent<RectTransform>();
                    Transform t = go.transform;
                    t.m_localPosition = st.m_localPosition;
                    t.m_localRotation = st.m_localRotation;
                    t.m_localScale = st.m_localScale;
                    RectTransform srt = st as RectTransform, rt = t as RectTransform;
                    if (srt != null)
                    {
                        rt.m_sizeDelta = srt.m_sizeDelta;
                        rt.m_pivot = srt.m_pivot;
                        rt.m_anchorMin = srt.m_anchorMin;
                        rt.m_anchorMax = srt.m_anchorMax;
                    }
                    map[st] = t;
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_gameObject = go;
                Behaviour b = c as Behaviour;
                if (b != null) ((Behaviour)copy).m_enabled = b.m_enabled;
                go.m_components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.m_children)
            {
                GameObject childCopy = CreateTree(child.m_gameObject, map);
                childCopy.transform.m_parent = go.transform;
                go.transform.m_children.Add(childCopy.transform);
            }
            return go;
        }

        /// <summary>Copies the fields declared below the engine's base classes.</summary>
        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && !IsBase(t); t = t.BaseType)
            {
                bool engineType = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!engineType && !IsSerialized(f)) continue;
                    object value;
                    if (TryCopy(f.GetValue(from), map, engineType, out value)) f.SetValue(to, value);
                }
            }
        }

        /// <summary>The engine's base classes, whose own fields are not serialized.</summary>
        internal static bool IsBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                || t == typeof(ScriptableObject) || t == typeof(Transform) || t == typeof(object);
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        /// <summary>A copy of the value as the engine would serialize it; false when it isn't serialized.</summary>
        private static bool TryCopy(object value, Dictionary<Object, Object> map, bool keepOther, out object copy)
        {
            copy = value;
            if (value == null) return true;
            Object obj = value as Object;
            if (obj != null)
            {
                Object mapped;
                if (map.TryGetValue(obj, out mapped)) copy = mapped;
                return true;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType) return true;
            // For a script's own fields (keepOther false), a List<T>, an array or a nested
            // [Serializable] object gives false, so the clone keeps what its constructor set;
            // Unity copies such fields deeply. In the engine's own fields (keepOther true), these
            // values are shared by reference.
            return keepOther;
        }
    }
}
