/*
 * Routes pointer enter and exit events on a UI element to the shared CursorStyle, showing the
 * configured style while hovered; the down and up handlers are empty virtual hooks.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

namespace UnityDLL.GameLogic.BYComponent{
    public class CursorEventHandler : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler{
        public CursorStyle.Style style;
        public virtual void OnPointerEnter(PointerEventData eventData){
            CursorStyle.SetCursor(style);
        }

        /// <summary>
        /// Exit always resets to Other, whatever style was set on enter.
        /// </summary>
        public virtual void OnPointerExit(PointerEventData eventData){
            CursorStyle.SetCursor(CursorStyle.Style.Other);
        }


        public virtual void OnPointerDown(PointerEventData eventData){
            
        }


        public virtual void OnPointerUp(PointerEventData eventData){
            
        }
    }
}
