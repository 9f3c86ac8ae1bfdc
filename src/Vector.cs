/*
 * Rotates a point in the XZ plane by angle radians, so (1,0,0) by π/2 gives (0,0,1); y comes out
 * 0.
 */
using UnityEngine;

public class Vector{
    public static Vector3 Rotate(Vector3 point, float angle)
    {
        return new Vector3
        {
            x = point.x * Mathf.Cos(angle) - point.z * Mathf.Sin(angle),
            z = point.x * Mathf.Sin(angle) + point.z * Mathf.Cos(angle),
        };
    }
}
