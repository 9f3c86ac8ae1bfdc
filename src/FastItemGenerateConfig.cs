using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The loot table of a container or of the TV.
/// </summary>
public class FastItemGenerateConfig : MonoBehaviour
{
    public List<FastItemGenerate> items = new List<FastItemGenerate>();
}
