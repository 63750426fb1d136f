/*
 * Calls uiloading.HideRedpaper when the pointer leaves this element. It pairs with UILoadingPopup,
 * which calls ShowRedpaper on pointer enter.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GameLogic.BYComponent
{
    public class UILoadingRedpaper : MonoBehaviour, IPointerExitHandler
    {
        public UnityDLL.GameLogic.BYComponent.UILoading uiloading;

        #region IPointerExitHandler implementation

        void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
        {
            uiloading.HideRedpaper();
        }
        #endregion
    }
}
