using UnityEngine;

/// <summary>
/// Flies straight and hurts the first IDamage it touches that is not on its owner's side, then goes;
/// any other solid collider stops it too.
/// </summary>
public class Bullet : MonoBehaviour
{
    public float lifeTime = 3;

    Vector3 velocity;
    float damage;
    IDamage owner;

    public void ActiveBullet(Vector3 velocity, float damage, IDamage owner)
    {
        this.velocity = velocity;
        this.damage = damage;
        this.owner = owner;
        Destroy(gameObject, lifeTime);
    }

    void FixedUpdate()
    {
        transform.position += velocity * Time.deltaTime;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.isTrigger || damage == 0)
            return;
        IDamage target = other.GetComponent<IDamage>();
        if (target != null)
        {
            if ((target is Player) == (owner is Player))
                return;
            target.DamageMessage(damage, owner);
        }
        damage = 0;
        Destroy(gameObject);
    }
}
