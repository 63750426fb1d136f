// Stand-in for the game engine's UnityEngine.Resources (the rest of the partial class in
// Resources.bindings.cs), and the asset types it loads: Texture/Texture2D, Sprite, Font, Material, AssetBundle.
// Assets are files under the folder "Resources" beside the running assembly; the extension decides
// the kind: .asset (JSON of a ScriptableObject), .prefab (JSON of a GameObject template), .png,
// .ttf. Loaded prefabs are assets: not in the scene, no lifecycle until instantiated.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public sealed partial class Resources
    {
        [ThreadStatic] internal static bool s_loadingAsset;

        private static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
        private static readonly string[] s_extensions = { ".prefab", ".asset", ".png", ".ttf" };

        private static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        /// <summary>The asset at path (no extension) as type; null when no file is there.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            // Reads loose files from disk, where Unity reads assets packed at build time.
            string file = FindFile(Path.Combine(Root, path), systemTypeInstance);
            return file == null ? null : LoadFile(file, systemTypeInstance);
        }

        /// <summary>Every asset of type T in the folder and its subfolders.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> list = new List<T>();
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return list.ToArray();
            List<string> files = new List<string>(Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
            files.Sort(StringComparer.Ordinal);
            foreach (string file in files)
            {
                if (Array.IndexOf(s_extensions, Path.GetExtension(file)) < 0) continue;
                T asset = LoadFile(file, typeof(T)) as T;
                if (asset != null) list.Add(asset);
            }
            return list.ToArray();
        }

        /// <summary>The live objects of type T: scene objects, loaded assets, created ScriptableObjects.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in LiveObjects())
            {
                T t = o as T;
                if (t != null) list.Add(t);
            }
            return list.ToArray();
        }

        private static List<Object> LiveObjects() { return Object.LiveObjects(); }

        private static string FindFile(string pathNoExt, Type type)
        {
            string preferred = type == typeof(Sprite) || typeof(Texture).IsAssignableFrom(type) ? ".png"
                : type == typeof(Font) ? ".ttf"
                : type == typeof(GameObject) ? ".prefab"
                : typeof(ScriptableObject).IsAssignableFrom(type) ? ".asset" : null;
            if (preferred != null && File.Exists(pathNoExt + preferred)) return pathNoExt + preferred;
            foreach (string ext in s_extensions)
                if (File.Exists(pathNoExt + ext)) return pathNoExt + ext;
            return null;
        }

        private static Object LoadFile(string file, Type type)
        {
            string ext = Path.GetExtension(file);
            bool sprite = ext == ".png" && type == typeof(Sprite);
            string key = file + (sprite ? "|Sprite" : "") + (ext == ".asset" ? "|" + type.FullName : "");
            Object cached;
            if (s_cache.TryGetValue(key, out cached) && cached != null) return type.IsInstanceOfType(cached) ? cached : null;

            string name = Path.GetFileNameWithoutExtension(file);
            Object asset = null;
            switch (ext)
            {
                case ".png":
                    if (sprite)
                    {
                        // Any PNG loads as a Sprite here, covering the whole texture with a
                        // centred pivot; Unity gives a Sprite only for textures imported as
                        // sprites.
                        Texture2D tex = (Texture2D)LoadFile(file, typeof(Texture2D));
                        Sprite sp = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                        sp.name = name;
                        asset = sp;
                    }
                    else
                    {
                        asset = Texture2D.FromImage(File.ReadAllBytes(file));
                        asset.name = name;
                    }
                    break;
                case ".ttf":
                    asset = new Font(name);
                    break;
                case ".asset":
                    // Load(path) or Load<Object> on a .asset file gives a warning and null here,
                    // while Unity returns the stored asset for any base type asked for.
                    if (!typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
                    {
                        Debug.LogWarning("Resources.Load: " + file + " needs its ScriptableObject type");
                        return null;
                    }
                    ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
                    JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
                    so.name = name;
                    asset = so;
                    break;
                case ".prefab":
                    // Only names, active flags, component types and children are read; a Unity
                    // prefab also keeps field values and transforms.
                    using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                    {
                        s_loadingAsset = true;
                        try { asset = BuildPrefab(doc.RootElement, null); }
                        finally { s_loadingAsset = false; }
                    }
                    break;
            }
            if (asset == null) return null;
            s_cache[key] = asset;
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        /// <summary>{"name", "active", "components": [full type names], "children": [same shape]}.</summary>
        private static GameObject BuildPrefab(JsonElement e, Transform parent)
        {
            JsonElement v;
            GameObject go = new GameObject(e.TryGetProperty("name", out v) ? v.GetString() : "GameObject");
            if (e.TryGetProperty("active", out v)) go.m_activeSelf = v.GetBoolean();
            if (e.TryGetProperty("components", out v))
                foreach (JsonElement c in v.EnumerateArray())
                {
                    string typeName = c.GetString();
                    Type t = FindType(typeName);
                    if (t == null) Debug.LogError("Prefab component type not found: " + typeName);
                    else go.AddComponent(t);
                }
            if (parent != null) go.transform.SetParent(parent, false);
            if (e.TryGetProperty("children", out v))
                foreach (JsonElement c in v.EnumerateArray())
                    BuildPrefab(c, go.transform);
            return go;
        }

        private static Type FindType(string name)
        {
            Type t = typeof(Object).Assembly.GetType(name);
            if (t != null) return t;
            foreach (Type candidate in typeof(Object).Assembly.GetTypes())
                if (candidate.Name == name && typeof(Component).IsAssignableFrom(candidate)) return candidate;
            return null;
        }
    }

    public enum FilterMode
    {
        Bilinear = 1,
    }

    public partial class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>A texture with the size read from PNG bytes; a small blank one for other data.</summary>
        internal static Texture2D FromImage(byte[] bytes)
        {
            // Only the PNG header's size is read and no pixels are decoded; JPG data, which Unity
            // decodes, gives 8 by 8 here.
            if (bytes != null && bytes.Length >= 24 && bytes[0] == 0x89 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G')
                return new Texture2D(ReadBigEndian(bytes, 16), ReadBigEndian(bytes, 20));
            return new Texture2D(8, 8);
        }

        private static int ReadBigEndian(byte[] b, int i)
        {
            return (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3];
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        private Sprite() { }

        /// <summary>
        /// Only the texture is kept; Unity's sprite also keeps rect and pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite s = new Sprite();
            s.texture = texture;
            return s;
        }
    }

    public sealed class Font : Object
    {
        public Font(string name) { this.name = name; }
    }

    /// <summary>Keeps the values set on it; nothing is rendered.</summary>
    public class Material : Object
    {
        private readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Vector2> m_offsets = new Dictionary<string, Vector2>();
        private readonly Dictionary<string, Vector2> m_scales = new Dictionary<string, Vector2>();

        public void SetFloat(string propertyName, float value) { m_floats[propertyName] = value; }

        public float GetFloat(string propertyName)
        {
            float v;
            return m_floats.TryGetValue(propertyName, out v) ? v : 0f;
        }

        public void SetTextureOffset(string propertyName, Vector2 offset) { m_offsets[propertyName] = offset; }

        public Vector2 GetTextureOffset(string propertyName)
        {
            Vector2 v;
            return m_offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
        }

        public void SetTextureScale(string propertyName, Vector2 scale) { m_scales[propertyName] = scale; }

        public Vector2 GetTextureScale(string propertyName)
        {
            Vector2 v;
            return m_scales.TryGetValue(propertyName, out v) ? v : Vector2.one;
        }

        public Vector2 mainTextureScale
        {
            get { return GetTextureScale("_MainTex"); }
            set { SetTextureScale("_MainTex", value); }
        }
    }

    /// <summary>Nothing is unpacked.</summary>
    public sealed class AssetBundle : Object
    {
        /// <summary>
        /// The bytes are ignored and a bundle is always returned; Unity reads the bundle from them.
        /// </summary>
        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            return new AssetBundle();
        }
    }
}
