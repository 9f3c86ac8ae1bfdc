using UnityEngine;

/// <summary>
/// Held in a hand until thrown; then rolls on, slowing down, and after time seconds explodes,
/// hurting the player within radius.
/// </summary>
public class Grenade : MonoBehaviour
{
    public float time = 2;
    public float radius = 3;
    public float force = 30;
    public GameObject explosion;

    Vector3 velocity;
    float damage;
    float timer;
    Enemy owner;

    public void ThrowGranade(Vector3 velocity, float damage, Enemy owner)
    {
        transform.SetParent(null);
        this.velocity = velocity * force;
        this.damage = damage;
        this.owner = owner;
        timer = Time.time + time;
    }

    void FixedUpdate()
    {
        if (timer == 0)
            return;
        transform.position += velocity * Time.deltaTime;
        velocity *= 0.95f;
        if (Time.time < timer)
            return;
        if (explosion != null)
            Instantiate(explosion, transform.position, Quaternion.identity);
        Player player = Core.player;
        if (player != null && (player.transform.position - transform.position).magnitude <= radius)
            player.DamageMessage(damage, owner);
        timer = 0;
        Destroy(gameObject);
    }
}
