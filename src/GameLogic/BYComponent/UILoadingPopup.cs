/*
 * Forwards the pointer entering this UI element to uiloading.ShowRedpaper. UILoadingRedpaper
 * handles the matching pointer exit.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityDLL.GameLogic.BYComponent;

namespace GameLogic.BYComponent
{
    public class UILoadingPopup : MonoBehaviour, IPointerEnterHandler
    {
        public UILoading uiloading;

        #region IPointerEnterHandler implementation

        void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
        {
            uiloading.ShowRedpaper();
        }
        #endregion


    }
}
