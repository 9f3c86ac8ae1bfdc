/*
 * Turns its object by vector × speed degrees on each frame.
 */
using UnityEngine;

public class Rotation : MonoBehaviour {

    public float speed;
    public Vector3 vector;
    public string key;

    public void Update()
    {
        transform.Rotate(vector*speed);
    }
}
