/*
 * Turns drag gestures on a UI element into a unit direction on a named JoystickManager axis. Start
 * registers pointer-down, drag, pointer-up and end-drag handlers on the required EventTrigger.
 * Drag sets direction from the pointer movement since the previous event. Update republishes that
 * direction every frame and marks the axis pressed only while it is nonzero.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(EventTrigger))]
public class DragArea : MonoBehaviour {
    public string axis;
    public Vector2 direction = Vector2.zero;
    Vector2 lastDragPosition = Vector2.zero;

    void Start()
    {
        EventTrigger trigger = GetComponent<EventTrigger>();
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerDown;
        entry.callback.AddListener((data) => { Down((PointerEventData)data); });
        trigger.triggers.Add(entry);

        entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.Drag;
        entry.callback.AddListener((data) => { Drag((PointerEventData)data); });
        trigger.triggers.Add(entry);

        entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerUp;
        entry.callback.AddListener((data) => { Up(); });
        trigger.triggers.Add(entry);

        entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.EndDrag;
        entry.callback.AddListener((data) => { EndDrag((PointerEventData)data); });
        trigger.triggers.Add(entry);

    }

    private void Update()
    {
        // Press follows direction, so a pointer held still reads as not pressed. If the axis was
        // held, this also raises its release flag.
        JoystickManager.SetAxis(axis, direction, direction != Vector2.zero);
    }

    public void Down(PointerEventData data)
    {
        JoystickManager.SetAxis(axis, direction, true);
        lastDragPosition = data.position;
    }

    public void Drag(PointerEventData data)
    {

        Vector3 delta = data.position - lastDragPosition;

        lastDragPosition = data.position;

        // Steps under 10 pixels between drag events count as no movement. A 6-pixel step gives
        // zero, and a 30-pixel step gives its unit vector.
        if(delta.magnitude < 10)
        {
            direction = Vector2.zero;
        }
        else
        {
            direction = delta.normalized;
        }
        
    }

    public void EndDrag(PointerEventData data)
    {
        // The pointer may still be down here, but zeroing direction stops the axis on the next
        // Update.
        lastDragPosition = data.position;
        direction = Vector2.zero;
    }

    public void Up()
    {
        lastDragPosition = Vector2.zero;
        direction = Vector2.zero;
        // Sends press false directly, so release is set at once when the axis was held.
        JoystickManager.SetAxis(axis, direction, false);
    }
}
