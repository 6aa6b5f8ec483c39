// Stand-in for Unity UI and its events: Text, Image, Button with onClick, ScrollRect and the
// EventTrigger whose begin and end drag entries the skins strip uses; UnityEvent and the pointer
// handler interfaces of EventSystems.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in calls.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public Vector2 delta;
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    /// <summary>
    /// Only the two drag types exist here, while Unity's EventTriggerType also has pointer, scroll,
    /// select, submit and other entries.
    /// </summary>
    public enum EventTriggerType { BeginDrag, EndDrag }

    public class EventTrigger : MonoBehaviour, IBeginDragHandler, IEndDragHandler
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        void Run(EventTriggerType id, BaseEventData data)
        {
            foreach (Entry e in triggers) if (e.eventID == id) e.callback.Invoke(data);
        }

        public void OnBeginDrag(PointerEventData eventData) { Run(EventTriggerType.BeginDrag, eventData); }
        public void OnEndDrag(PointerEventData eventData) { Run(EventTriggerType.EndDrag, eventData); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    /// <summary>Horizontal scrolling: a drag moves the content by the pointer's movement.</summary>
    public class ScrollRect : MonoBehaviour, IDragHandler
    {
        public RectTransform content;

        public void OnDrag(PointerEventData eventData)
        {
            // Adds delta.x with no bounds, elasticity or inertia, while Unity's ScrollRect also
            // scrolls vertically when allowed and clamps or springs back at the content's edges.
            content.anchoredPosition = new Vector2(content.anchoredPosition.x + eventData.delta.x, content.anchoredPosition.y);
        }
    }
}
