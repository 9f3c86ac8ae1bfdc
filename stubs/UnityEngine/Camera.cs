// Stand-in for the Unity engine: Camera, a plain top-down mapping of the world onto the screen.
namespace UnityEngine;

public class Camera : Behaviour
{
    const float PixelsPerUnit = 20f;

    // The first enabled camera tagged MainCamera.
    public static Camera main
    {
        get
        {
            foreach (var g in Engine.all)
                if (g.live && g.tag == "MainCamera")
                    foreach (var c in g.components)
                        if (c is Camera cam && cam.enabled) return cam;
            return null;
        }
    }

    // x and z of the world map to x and y of the screen around its centre; z is the depth below the camera.
    public Vector3 WorldToScreenPoint(Vector3 w)
    {
        var p = transform.position;
        return new Vector3(Screen.width / 2f + (w.x - p.x) * PixelsPerUnit, Screen.height / 2f + (w.z - p.z) * PixelsPerUnit, p.y - w.y);
    }
}
