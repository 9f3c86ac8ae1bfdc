using UnityEngine;

/// <summary>A door of a generated room: its collider blocks the way while it is closed.</summary>
public class ProceduralDoor : MonoBehaviour
{
    public void Open()
    {
        SetOpen(true);
    }

    public void Close()
    {
        SetOpen(false);
    }

    void SetOpen(bool value)
    {
        Collider collider = GetComponent<Collider>();
        if (collider != null) collider.enabled = !value;
    }
}
