using UnityEngine;

/// <summary>
/// On a child of the player: keeps Player.targets filled with the enemies inside its trigger.
/// </summary>
public class FindEnemy : MonoBehaviour
{
    Player player;

    void Awake()
    {
        player = transform.parent.GetComponent<Player>();
    }

    void OnTriggerEnter(Collider other)
    {
        IDamage target = other.GetComponent<IDamage>();
        if (target == null || target is Player || player.targets.Contains(other.transform))
            return;
        player.targets.Add(other.transform);
    }

    void OnTriggerExit(Collider other)
    {
        player.targets.Remove(other.transform);
    }
}
