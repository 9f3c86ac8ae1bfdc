/*
 * Keeps a static store of virtual input, keyed by axis name, that touch controls write and
 * gameplay reads, with Unity's Input manager as the fallback when the store reports nothing.
 * SetAxis records a direction and press state and derives release from the previous held state.
 * The getters find the first KeyInput with a matching name, and GetPressDown and GetPressUp
 * consume their flag on read. ResetAxis clears every entry.
 */
using UnityEngine;

public class JoystickManager : MonoBehaviour {
    /// <summary>
    /// The third argument lets GetAxis fall back to the Input manager; only "Move" has it. Lookups
    /// use exact string equality, so an unlisted name finds no entry.
    /// </summary>
    public static KeyInput[] keyInput = {
        new KeyInput("Move", KeyCode.None, true),
        new KeyInput("Attack", KeyCode.None, false),
        new KeyInput("Rolling", KeyCode.None, false),
        new KeyInput("Use", KeyCode.None, false),
        new KeyInput("Inventory", KeyCode.None, false),
        new KeyInput("Cancel", KeyCode.None, false),
        new KeyInput("SwitchWeapon", KeyCode.None, false),
        new KeyInput("RotateCam", KeyCode.None, false),
        new KeyInput("CameraMove", KeyCode.None, false),
        new KeyInput("QuickSlot", KeyCode.None, false)
    };

    public static Vector2 GetAxis(string axis) {
        Vector2 direction = new Vector2();
        bool equivalentInputManager = false;
        foreach (KeyInput key in keyInput) {
            if (key.axis == axis) {
                direction = key.direction;
                equivalentInputManager = key.equivalentInputManager;
                break;
            }
        }
        // Falls back only when the stored direction is exactly zero, reading two Input axes named
        // by suffix, such as "MoveHorizontal" and "MoveVertical".
        if(direction == Vector2.zero && equivalentInputManager)
        {
            direction = new Vector2(
                Input.GetAxis(axis + "Horizontal"),
                Input.GetAxis(axis + "Vertical")
            );
        }
        return direction;
    }

    public static void SetAxis(string axis, Vector2 direction,bool press) {
        foreach (KeyInput key in keyInput) {
            if (key.axis == axis) {
                key.direction = direction;
                // Release is true only on a held-to-unpressed transition. It must be computed
                // before held is overwritten.
                key.release = key.held && !press;
                key.held = press;
                key.press = press;
                break;
            }
        }
    }

    /// <summary>
    /// Works like the other overload but always zeroes the direction.
    /// </summary>
    public static void SetAxis(string axis, bool press)
    {
        foreach (KeyInput key in keyInput) {
            if (key.axis == axis) {
                key.direction = Vector2.zero;
                key.release = key.held && !press;
                key.held = press;
                key.press = press;
                break;
            }
        }
    }

    /// <summary>
    /// Leaves press uncleared, so it stays true for as long as the touch control keeps setting it.
    /// </summary>
    public static bool GetPress(string axis) {
        bool press= false;
        foreach (KeyInput key in keyInput) {
            if (key.axis == axis) {
                press = key.press;
                break;
            }
        }
        if(!press)
        {
            press = Input.GetButton(axis);
        }
        return press;
    }

    public static bool GetPressDown(string axis)
    {
        bool press = false;
        foreach (KeyInput key in keyInput) {
            if (key.axis == axis) {
                press = key.press;
                // Clearing press makes a touch press count once; later calls return the Input
                // result until SetAxis sets press again.
                key.press = false;
                break;
            }
        }
        if (!press)
        {
            press = Input.GetButtonDown(axis);
        }
        return press;
    }

    /// <summary>
    /// Reading clears the stored release, so the touch release counts as a single up event and later
    /// calls fall back to Input.GetButtonUp.
    /// </summary>
    public static bool GetPressUp(string axis)
    {
        bool released = false;
        foreach (KeyInput key in keyInput) {
            if (key.axis == axis) {
                released = key.release;
                key.release = false;
                break;
            }
        }
        if (!released)
        {
            released = Input.GetButtonUp(axis);
        }
        return released;
    }

    /// <summary>
    /// Leaves every entry idle: zero direction and press, held and release all false.
    /// </summary>
    public static void ResetAxis() {
        foreach (KeyInput key in keyInput) {
            key.direction = new Vector2();
            key.press = key.held = key.release = false;
        }
    }
}

/// <summary>
/// Each slot is shared by reference through the static array, so a write through SetAxis is seen by
/// every later read.
/// </summary>
public class KeyInput {
    public string axis;
    public KeyCode key;
    public bool press;
    public bool held, release;
    public bool equivalentInputManager;
    public Vector2 direction = new Vector2();

    public KeyInput(string axis, KeyCode key, bool equivalentInputManager) {
        this.axis = axis;
        this.key = key;
        this.equivalentInputManager = equivalentInputManager;
    }

    public float Horizontal() {
        return direction.x;
    }

    public float Vertical() {
        return direction.y;
    }
}
