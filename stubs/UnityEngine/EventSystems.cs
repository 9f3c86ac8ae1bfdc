// Stand-in for the Unity engine: UI events (EventSystem, EventTrigger, pointer data and the click handler interface).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType { PointerDown, PointerUp, PointerClick, Drag, EndDrag }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is ignored here, while Unity keeps it on the event data.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }

    // current: the first one enabled.
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }
        public int pixelDragThreshold = 10;

        void OnEnable() { if (current == null) current = this; }
        /// <summary>
        /// Disabling the current system leaves current null even if another is enabled, unlike
        /// Unity, where the next enabled system takes over.
        /// </summary>
        void OnDisable() { if (current == this) current = null; }
    }

    // The host calls these methods for a finger on this object: each runs the entries of its type.
    public class EventTrigger : MonoBehaviour, IPointerClickHandler
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        void Run(EventTriggerType id, BaseEventData data)
        {
            foreach (var e in triggers.ToArray())
                if (e.eventID == id) e.callback.Invoke(data);
        }

        public virtual void OnPointerDown(PointerEventData eventData) => Run(EventTriggerType.PointerDown, eventData);
        public virtual void OnPointerUp(PointerEventData eventData) => Run(EventTriggerType.PointerUp, eventData);
        public virtual void OnPointerClick(PointerEventData eventData) => Run(EventTriggerType.PointerClick, eventData);
        public virtual void OnDrag(PointerEventData eventData) => Run(EventTriggerType.Drag, eventData);
    }
}
