// Stand-in for the Unity engine: KeyCode (only the value the scripts name).
namespace UnityEngine;

public enum KeyCode { None = 0 }
