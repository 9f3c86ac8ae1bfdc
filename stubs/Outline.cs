// Stand-in for the outline effect drawn around objects: only holds its colour.
using UnityEngine;

public class Outline : MonoBehaviour
{
    public Color OutlineColor = Color.white;
}
