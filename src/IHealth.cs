using UnityEngine;

/// <summary>
/// Something with health that a HealthBar can show.
/// </summary>
public interface IHealth
{
    float health { get; set; }
    float maxHealth { get; set; }
    bool individualHP { get; set; }
    Transform _transform { get; }
}
