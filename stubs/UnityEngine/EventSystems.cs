// Stand-in for the game engine's UnityEngine.EventSystems: pointer event data, the pointer handler
// interfaces, ExecuteEvents.Execute (delivers an event to the enabled handlers on a GameObject) and
// EventSystem.current with its "pointer over UI" state. No input module or raycasting.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public class EventSystem : MonoBehaviour
    {
        private static EventSystem s_current;

        /// <summary>Whether the pointer is over a UI object.</summary>
        public static bool pointerOverUI;

        /// <summary>Made on first use (a GameObject "EventSystem").</summary>
        public static EventSystem current
        {
            get
            {
                if (s_current == null) s_current = new GameObject("EventSystem").AddComponent<EventSystem>();
                return s_current;
            }
        }

        public bool IsPointerOverGameObject() { return pointerOverUI; }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get; } = (h, d) => h.OnPointerEnter(d as PointerEventData);
        public static EventFunction<IPointerExitHandler> pointerExitHandler { get; } = (h, d) => h.OnPointerExit(d as PointerEventData);
        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, d) => h.OnPointerClick(d as PointerEventData);

        /// <summary>Calls functor on every enabled component of target that implements T; false when there is none.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null) return false;
            List<T> handlers = new List<T>();
            foreach (Component c in target.GetComponents<Component>())
            {
                if (!(c is T)) continue;
                Behaviour b = c as Behaviour;
                if (b != null && !b.isActiveAndEnabled) continue;
                handlers.Add((T)(object)c);
            }
            foreach (T handler in handlers)
            {
                try { functor(handler, eventData); }
                catch (Exception e) { Debug.LogException(e); }
            }
            return handlers.Count > 0;
        }
    }
}
