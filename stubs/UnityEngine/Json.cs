// Stand-in for the game engine's UnityEngine.JsonUtility, over System.Text.Json: the fields the
// engine serializes (public or [SerializeField], not static/readonly/[NonSerialized]), nested
// [Serializable] classes, List<T> and arrays, enums as numbers. Properties are not serialized;
// references to engine objects are skipped.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions s_options = MakeOptions();

        private static JsonSerializerOptions MakeOptions()
        {
            DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(UseSerializedFields);
            return new JsonSerializerOptions { TypeInfoResolver = resolver };
        }

        /// <summary>Sets the fields named in the JSON; the others keep their values.</summary>
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            Dictionary<string, FieldInfo> fields = new Dictionary<string, FieldInfo>();
            foreach (FieldInfo f in SerializedFields(objectToOverwrite.GetType())) fields[f.Name] = f;
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                {
                    FieldInfo f;
                    if (!fields.TryGetValue(p.Name, out f)) continue;
                    f.SetValue(objectToOverwrite, p.Value.Deserialize(f.FieldType, s_options));
                }
            }
        }

        /// <summary>
        /// The field's type is not checked, so a nested class without [Serializable], or a
        /// Dictionary, is read here; Unity's JsonUtility skips both.
        /// </summary>
        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && !Cloner.IsBase(t); t = t.BaseType)
                chain.Insert(0, t);
            foreach (Type t in chain)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Cloner.IsSerialized(f) && !typeof(Object).IsAssignableFrom(f.FieldType) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        yield return f;
        }

        private static void UseSerializedFields(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            info.Properties.Clear();
            foreach (FieldInfo f in SerializedFields(info.Type))
            {
                FieldInfo field = f;
                JsonPropertyInfo p = info.CreateJsonPropertyInfo(field.FieldType, field.Name);
                p.Get = o => field.GetValue(o);
                p.Set = (o, v) => field.SetValue(o, v);
                info.Properties.Add(p);
            }
            Type type = info.Type;
            if (!type.IsValueType && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) == null)
                info.CreateObject = () => Activator.CreateInstance(type, true);
        }
    }
}
