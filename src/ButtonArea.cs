/*
 * Turns a UI area into a virtual button that drives the named axis through JoystickManager. Start
 * picks the mode once and registers EventTrigger listeners that call Down or Up. The onClick,
 * pressDown and pressUp modes only ever set the axis true from pointer events. The press mode sets
 * it on pointer down and clears it on pointer up.
 */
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
        trigger = GetComponent<EventTrigger>();
        // typeButton is read here only once, so changing it at runtime registers no new listeners,
        // although LateUpdate still reads the new value every frame.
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
        // onClick is cleared here too, giving a one-frame pulse per click. pressDown is not
        // cleared here, so its axis stays true until Up or OnDisable runs.
        if (typeButton == TypeButton.onClick || typeButton == TypeButton.pressUp)
            JoystickManager.SetAxis(axis, false);   
    }

    #region Settings
    void SettingOnClick()
    {
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerClick;
        entry.callback.AddListener((data) => { Down();});
        trigger.triggers.Add(entry);
    }
    void SettingPressUp()
    {
        // The release sets the axis, and LateUpdate clears it again: a one-frame pulse.
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerUp;
        entry.callback.AddListener((data) => { Down();});
        trigger.triggers.Add(entry);
    }
    void SettingPressDown()
    {
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerDown;
        entry.callback.AddListener((data) => { Down();});
        trigger.triggers.Add(entry);
    }
    /// <summary>
    /// Only this mode adds two entries, so the axis tracks the pointer being held.
    /// </summary>
    void SettingPress()
    {
        EventTrigger.Entry downEntry = new EventTrigger.Entry();
        downEntry.eventID = EventTriggerType.PointerDown;
        downEntry.callback.AddListener((data) => { Down();});
        trigger.triggers.Add(downEntry);

        EventTrigger.Entry upEntry = new EventTrigger.Entry();
        upEntry.eventID = EventTriggerType.PointerUp;
        upEntry.callback.AddListener((data) => { Up(); });
        trigger.triggers.Add(upEntry);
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
    public void OnDisable()
    {
        
        // Clearing here stops a held press from leaving the axis stuck true if the object is
        // disabled before pointer up arrives.
        JoystickManager.SetAxis(axis, false);
    }
    #endregion
}
