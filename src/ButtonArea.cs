using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(EventTrigger))]
public class ButtonArea : MonoBehaviour
{
    public enum TypeButton { onClick, pressDown, pressUp, press}
    public TypeButton typeButton;
    public string axis;
    EventTrigger trigger;

    void Start()
    {
        // Listeners are wired once here from typeButton and added to any entries already on the
        // EventTrigger; changing typeButton later does not rewire them, though LateUpdate reads
        // the current value.
        trigger = GetComponent<EventTrigger>();
        switch (typeButton)
        {
            case TypeButton.onClick:
                SettingOnClick();
                break;
            case TypeButton.pressDown:
                SettingPressDown();
                break;
            case TypeButton.pressUp:
                SettingPressUp();
                break;
            case TypeButton.press:
                SettingPress();
                break;
        }
    }

    void LateUpdate()
    {
        // Clearing in LateUpdate leaves the axis set for the rest of the frame in which the event
        // arrived, so a click reads as a one-frame pulse.
        if (typeButton == TypeButton.onClick || typeButton == TypeButton.pressUp)
            JoystickManager.SetAxis(axis, false);   
    }

    #region Settings
    void SettingOnClick()
    {
        EventTrigger.Entry event_0 = new EventTrigger.Entry();
        event_0.eventID = EventTriggerType.PointerClick;
        event_0.callback.AddListener((a) => { Down();});
        trigger.triggers.Add(event_0);
    }
    void SettingPressUp()
    {
        // The release sets the axis, and LateUpdate clears it again: a one-frame pulse.
        EventTrigger.Entry event_0 = new EventTrigger.Entry();
        event_0.eventID = EventTriggerType.PointerUp;
        event_0.callback.AddListener((a) => { Down();});
        trigger.triggers.Add(event_0);
    }
    void SettingPressDown()
    {
        EventTrigger.Entry event_0 = new EventTrigger.Entry();
        event_0.eventID = EventTriggerType.PointerDown;
        event_0.callback.AddListener((a) => { Down();});
        trigger.triggers.Add(event_0);
    }
    /// <summary>
    /// Press mode holds the axis from pointer down until pointer up.
    /// </summary>
    void SettingPress()
    {
        EventTrigger.Entry event_0 = new EventTrigger.Entry();
        event_0.eventID = EventTriggerType.PointerDown;
        event_0.callback.AddListener((a) => { Down();});
        trigger.triggers.Add(event_0);

        EventTrigger.Entry event_1 = new EventTrigger.Entry();
        event_1.eventID = EventTriggerType.PointerUp;
        event_1.callback.AddListener((a) => { Up(); });
        trigger.triggers.Add(event_1);
    }
    #endregion

    #region Metodos
    public void Down()
    {
        JoystickManager.SetAxis(axis, true);
    }

    public void Up()
    {
        JoystickManager.SetAxis(axis, false);
    }
    #endregion

    #region Monos
    /// <summary>
    /// Releases the axis so a button disabled while held does not leave it stuck set.
    /// </summary>
    public void OnDisable()
    {
        
        JoystickManager.SetAxis(axis, false);
    }
    #endregion
}
