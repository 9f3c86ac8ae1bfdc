// Stand-in for the Unity engine: UI events (EventSystem, EventTrigger, pointer data and handler interfaces).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected, Select, Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel }

    public class BaseEventData
    {
        public bool used { get; private set; }
        public BaseEventData(EventSystem eventSystem) { }
        public void Use() { used = true; }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position, delta, pressPosition;
        public int pointerId, clickCount;
        public float clickTime;
        public bool dragging;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }
        public int pixelDragThreshold = 10;

        void OnEnable() { if (current == null) current = this; }
        void OnDisable() { if (current == this) current = null; }
    }

    // The host calls these methods for a finger on this object: each runs the matching entries, then the
    // handlers of the other enabled components of the object.
    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler,
        IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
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

        void Run<T>(EventTriggerType id, BaseEventData data, Action<T> handler) where T : class
        {
            foreach (var e in triggers.ToArray())
                if (e.eventID == id) e.callback.Invoke(data);
            foreach (var c in GetComponents<T>())
                if (!ReferenceEquals(c, this) && (!(c is Behaviour b) || b.enabled)) handler(c);
        }

        public virtual void OnPointerEnter(PointerEventData eventData) { Run<IPointerEnterHandler>(EventTriggerType.PointerEnter, eventData, h => h.OnPointerEnter(eventData)); }
        public virtual void OnPointerExit(PointerEventData eventData) { Run<IPointerExitHandler>(EventTriggerType.PointerExit, eventData, h => h.OnPointerExit(eventData)); }
        public virtual void OnPointerDown(PointerEventData eventData) { Run<IPointerDownHandler>(EventTriggerType.PointerDown, eventData, h => h.OnPointerDown(eventData)); }
        public virtual void OnPointerUp(PointerEventData eventData) { Run<IPointerUpHandler>(EventTriggerType.PointerUp, eventData, h => h.OnPointerUp(eventData)); }
        public virtual void OnPointerClick(PointerEventData eventData) { Run<IPointerClickHandler>(EventTriggerType.PointerClick, eventData, h => h.OnPointerClick(eventData)); }
        public virtual void OnBeginDrag(PointerEventData eventData) { Run<IBeginDragHandler>(EventTriggerType.BeginDrag, eventData, h => h.OnBeginDrag(eventData)); }
        public virtual void OnDrag(PointerEventData eventData) { Run<IDragHandler>(EventTriggerType.Drag, eventData, h => h.OnDrag(eventData)); }
        public virtual void OnEndDrag(PointerEventData eventData) { Run<IEndDragHandler>(EventTriggerType.EndDrag, eventData, h => h.OnEndDrag(eventData)); }
    }
}
