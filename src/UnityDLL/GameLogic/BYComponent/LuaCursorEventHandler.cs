/*
 * Adds one optional action each for pointer enter and exit on top of the base cursor handling. The
 * base override runs first, then the action. Each setter replaces the earlier action, and setting
 * null clears it.
 */
using System;
using UnityEngine.EventSystems;

namespace UnityDLL.GameLogic.BYComponent{
    /// <summary>
    /// A CursorEventHandler that also runs the enter and exit actions set on it.
    /// </summary>
    public class LuaCursorEventHandler : CursorEventHandler{
        private Action enterEvent;
        private Action exitEvent;

        public void SetEnterEvent(Action action){
            enterEvent = action;
        }

        public void SetExitEvent(Action action){
            exitEvent = action;
        }

        public override void OnPointerEnter(PointerEventData eventData){
            base.OnPointerEnter(eventData);
            // With no action set, only the base behaviour runs.
            if(enterEvent != null)
                enterEvent();
        }

        public override void OnPointerExit(PointerEventData eventData){
            base.OnPointerExit(eventData);
            if(exitEvent != null)
                exitEvent();
        }
    }
}
