/*
 * Resizes this RectTransform to the summed width, height or both of its children. It recomputes
 * only in an Update where the child count differs from the last one seen.
 */
using LuaInterface;
using UnityEngine;
using UnityEngine.UI;

namespace GameLogic.Common
{
    public class SizeFitter : MonoBehaviour
    {
        public bool width;
        public bool height;

        int childSize = 0;

        void Update()
        {
            // Only the count is watched, so resizing an existing child does not refit. Because
            // childSize starts at 0, an object with children fits on its first frame.
            if (childSize != transform.childCount)
            {
                childSize = transform.childCount;
                float tempWidth = 0;
                float tempHeight = 0;

                for (int i = 0; i < childSize; i++)
                {
                    RectTransform child = (RectTransform)transform.GetChild(i);
                    if (width)
                    {
                        // childCount includes inactive children, so their sizes are summed too.
                        // Widths 100, 50 and 30 give 180.
                        tempWidth += child.sizeDelta.x;
                    }
                    if (height)
                    {
                        tempHeight += child.sizeDelta.y;
                    }
                }
                if (width)
                {
                    RectTransform parent = (RectTransform)transform;
                    parent.sizeDelta = new Vector2(tempWidth, parent.sizeDelta.y);
                }

                if (height)
                {
                    RectTransform parent = (RectTransform)transform;
                    parent.sizeDelta = new Vector2(parent.sizeDelta.x, tempHeight);
                }
            }
        }
    }
}
