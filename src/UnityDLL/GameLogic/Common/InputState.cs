using UnityEngine.EventSystems;

namespace UnityDLL.GameLogic.Common
{
    public class InputState
    {
        /// <summary>
        /// True while the pointer is over the UI.
        /// </summary>
        public static bool IsStayUI()
        {
            return EventSystem.current != null && EventSystem.current.IsPointerOverGameObject();
        }
    }
}
