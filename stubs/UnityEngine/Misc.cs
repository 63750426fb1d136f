// Stand-in for the game engine's device, rendering and physics surface that the scripts touch:
// Screen, Cursor, GUI, Input, Camera, Physics2D/Collider2D, Animator, Renderer/SpriteRenderer,
// UnityEngine.Events (UnityAction, UnityEvent) and UnityEngine.SceneManagement. Nothing is drawn;
// these keep the state set on them so it can be read back.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Screen
    {
        public static int height { get; set; } = 720;
    }

    public enum CursorMode
    {
        Auto = 0,
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;

        /// <summary>The texture of the last SetCursor.</summary>
        public static Texture2D current { get; private set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            current = texture;
        }
    }

    public static class GUI
    {
        /// <summary>The rect and texture of the last DrawTexture.</summary>
        public static Rect lastRect { get; private set; }
        public static Texture lastTexture { get; private set; }

        public static void DrawTexture(Rect position, Texture image)
        {
            lastRect = position;
            lastTexture = image;
        }
    }

    /// <summary>Mouse position and buttons; "down this frame" clears after the next Step.</summary>
    public static class Input
    {
        private static readonly bool[] s_held = new bool[3];
        private static readonly bool[] s_down = new bool[3];

        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButtonDown(int button) { return s_down[button]; }

        /// <summary>Moves the mouse; with leftDownThisFrame the left button goes down (and stays held).</summary>
        public static void SetMouse(Vector3 position, bool leftDownThisFrame)
        {
            mousePosition = position;
            if (leftDownThisFrame) SetMouseButton(0, true);
        }

        /// <summary>Presses or releases a button; a press is "down" until the end of the next Step.</summary>
        public static void SetMouseButton(int button, bool pressed)
        {
            if (pressed && !s_held[button]) s_down[button] = true;
            s_held[button] = pressed;
        }

        internal static void EndFrame()
        {
            for (int i = 0; i < s_down.Length; i++) s_down[i] = false;
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>Screen pixels are world units here; z comes from the argument.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics2D
    {
        /// <summary>
        /// The first enabled BoxCollider2D of an active scene object whose box (around its position
        /// plus offset) the ray from origin along direction meets; a zero direction tests the point.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            RaycastHit2D best = new RaycastHit2D();
            float bestDistance = float.MaxValue;
            foreach (Object o in Object.LiveObjects())
            {
                BoxCollider2D box = o as BoxCollider2D;
                if (box == null || !box.isActiveAndEnabled) continue;
                Vector2 center = (Vector2)box.transform.position + box.offset;
                float distance;
                if (!Hit(origin, direction, center, box.size * 0.5f, out distance) || distance >= bestDistance) continue;
                bestDistance = distance;
                best.collider = box;
                best.point = origin + direction * distance;
            }
            return best;
        }

        private static bool Hit(Vector2 o, Vector2 d, Vector2 c, Vector2 half, out float distance)
        {
            distance = 0;
            float tMin = 0, tMax = float.MaxValue;
            float[] oa = { o.x, o.y }, da = { d.x, d.y }, lo = { c.x - half.x, c.y - half.y }, hi = { c.x + half.x, c.y + half.y };
            for (int i = 0; i < 2; i++)
            {
                if (da[i] == 0)
                {
                    if (oa[i] < lo[i] || oa[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - oa[i]) / da[i], t2 = (hi[i] - oa[i]) / da[i];
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                tMin = Mathf.Max(tMin, t1);
                tMax = Mathf.Min(tMax, t2);
                if (tMin > tMax) return false;
            }
            distance = tMin;
            return true;
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>The state name of the last Play.</summary>
        public string playedState { get; private set; }

        public void Play(string stateName) { playedState = stateName; }
    }

    public class Renderer : Component
    {
        private Material m_material;

        /// <summary>This renderer's material, made on first read.</summary>
        public Material material
        {
            get
            {
                if (m_material == null) m_material = new Material();
                return m_material;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> m_listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_listeners.Add(call); }

        public void RemoveAllListeners() { m_listeners.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction call in m_listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static string s_active = "Main";

        public static Scene GetActiveScene() { return new Scene { name = s_active }; }

        /// <summary>Only makes the named scene the active one; no objects are loaded or unloaded.</summary>
        public static void LoadScene(string sceneName) { s_active = sceneName; }
    }
}
