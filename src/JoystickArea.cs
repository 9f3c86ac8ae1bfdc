/*
 * Works as a virtual joystick that writes a unit direction to a named JoystickManager axis. Down
 * moves the Pad to the touch point. Drag points direction from the Pad toward the pointer and
 * places the JoystickClick knob, keeping it within factor of the Pad. Up returns both Pad and knob
 * to rest and releases the axis, while Update republishes direction each frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(EventTrigger))]
public class JoystickArea : MonoBehaviour {
    public string axis;
    public Transform Pad;
    public Transform JoystickClick;
    private Vector2 start_posirion;
    public float factor = 100;
    Vector2 direction = Vector2.zero;

    void Start()
    {
        start_posirion = Pad.position;
        // Scales factor once by the canvas scale: 100 at a lossy scale of 0.5 becomes a 50-pixel
        // radius.
        factor *= GetComponent<RectTransform>().lossyScale.x;

        EventTrigger trigger = GetComponent<EventTrigger>();
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerDown;
        entry.callback.AddListener((data) => { Down((PointerEventData)data); });
        trigger.triggers.Add(entry);

        entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.Drag;
        entry.callback.AddListener((data) => { Drag((PointerEventData)data); });
        trigger.triggers.Add(entry);
    }

    private void Update()
    {
        JoystickManager.SetAxis(axis, direction, direction != Vector2.zero);
    }

    public void Down(PointerEventData data)
    {
        JoystickManager.SetAxis(axis, direction,true);
        Pad.position = data.position;
    }

    public void Drag(PointerEventData data)
    {
        direction = (data.position - (Vector2)Pad.position).normalized;
        Vector2 knobOffset = direction.normalized * factor;
        // Past factor the knob is pinned on the circle in the pointer's direction; inside, it
        // follows the pointer. With factor 100 and the pointer 150 px right of the Pad, the knob
        // sits 100 px right.
        if ((data.position - (Vector2)Pad.position).magnitude > factor)
        {
            JoystickClick.position = (Vector2)Pad.position + knobOffset;
        }
        else
        {
            JoystickClick.position = data.position;
        }
    }

    public void Up()
    {
        ResetPad();
        // Localposition zero puts the knob back at its parent's origin.
        JoystickClick.localPosition = Vector2.zero;
        direction = Vector2.zero;
        JoystickManager.SetAxis(axis, direction,false);
    }

    void ResetPad()
    {
        Pad.position = start_posirion;
    }
}
