// Stand-in for the game engine's UI module (UnityEngine.UI): Graphic, MaskableGraphic, Image, Text
// (preferredWidth from a plain character metric, no renderer), Outline, Selectable, Button
// (clicked through the pointer-click event), Toggle, ScrollRect, GridLayoutGroup, VertexHelper and
// DefaultControls. No canvas, layout or drawing; UI components require a RectTransform.
using System.Collections.Generic;
using System.Text;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        protected bool useLegacyMeshGeneration { get; set; } = true;

        protected Graphic() { }

        /// <summary>
        /// This stub only clears the helper. Unity's Graphic adds a quad of four vertices covering
        /// the rect, in the graphic's color.
        /// </summary>
        protected virtual void OnPopulateMesh(VertexHelper vh) { vh.Clear(); }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }

        public virtual bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) { return true; }
    }

    public enum HorizontalWrapMode
    {
        Overflow = 1,
    }

    public enum VerticalWrapMode
    {
        Overflow = 1,
    }

    public class Text : MaskableGraphic
    {
        private string m_text = "";

        public string text
        {
            get { return m_text; }
            set { m_text = value ?? ""; }
        }

        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public bool alignByGeometry { get; set; }
        public HorizontalWrapMode horizontalOverflow { get; set; }
        public VerticalWrapMode verticalOverflow { get; set; }

        /// <summary>
        /// Width of the longest line: each character 0.5 * fontSize, CJK and full-width characters
        /// (code point 0x2E80 and up) 1.0 * fontSize.
        /// </summary>
        public float preferredWidth
        {
            get
            {
                float widest = 0, line = 0;
                foreach (Rune r in m_text.EnumerateRunes())
                {
                    if (r.Value == '\n')
                    {
                        line = 0;
                        continue;
                    }
                    line += (r.Value >= 0x2E80 ? 1.0f : 0.5f) * fontSize;
                    if (line > widest) widest = line;
                }
                return widest;
            }
        }
    }

    public class Outline : MonoBehaviour
    {
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : Events.UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        /// <summary>
        /// eventData is never read, so a click with any pointer button invokes onClick. Unity's
        /// Button returns early unless the left button was used.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (interactable && isActiveAndEnabled) onClick.Invoke();
        }
    }

    public class Toggle : Selectable
    {
    }

    public class ScrollRect : MonoBehaviour
    {
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public Vector2 spacing { get; set; }
        public RectOffset padding { get; set; } = new RectOffset();
    }

    public class VertexHelper
    {
        private readonly List<Vector3> m_positions = new List<Vector3>();

        public int currentVertCount { get { return m_positions.Count; } }

        public void Clear() { m_positions.Clear(); }
    }

    public static class DefaultControls
    {
        public struct Resources
        {
        }

        public static GameObject CreateText(Resources resources)
        {
            GameObject go = new GameObject("Text");
            go.AddComponent<RectTransform>().sizeDelta = new Vector2(160, 30);
            go.AddComponent<Text>().text = "New Text";
            return go;
        }

        public static GameObject CreateImage(Resources resources)
        {
            GameObject go = new GameObject("Image");
            go.AddComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
            go.AddComponent<Image>();
            return go;
        }
    }
}
