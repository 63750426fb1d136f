using System.Text;
using UnityEngine;
using GameCommon;
using UnityDLL.GameLogic.BYComponent;

namespace UnityDLL.GameLogic.Common
{
    public class ByUtil
    {
        /// <summary>
        /// A login parameter by key, "" when absent.
        /// </summary>
        public static string GetInfo(string key)
        {
            return SingletonObject<GlobalInfo>.Instance.GetParam(key);
        }

        /// <summary>
        /// The name without the characters an account name can't carry to the servers: control
        /// characters (the node report joins fields with one) and white space.
        /// </summary>
        public static string GetFilterName(string name)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in name)
            {
                if (!char.IsControl(c) && !char.IsWhiteSpace(c))
                    sb.Append(c);
            }
            return sb.ToString();
        }

        public static Sprite Texture2DToSprite(Texture2D texture)
        {
            return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }

        public static void ApplicationQuit()
        {
            Application.Quit();
        }

        /// <summary>
        /// Gives go a cursor handler of the style; with reuse, one it already has is kept.
        /// </summary>
        public static LuaCursorEventHandler AttachCursorEventHandler(GameObject go, int style, bool reuse)
        {
            LuaCursorEventHandler handler = reuse ? go.GetComponent<LuaCursorEventHandler>() : null;
            if (handler == null)
                handler = go.AddComponent<LuaCursorEventHandler>();
            handler.style = (CursorStyle.Style)style;
            return handler;
        }
    }
}
