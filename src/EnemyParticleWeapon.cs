using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An enemy's area weapon (hands, a spray, a swipe): while on, it hurts each player inside its trigger
/// once every rate seconds. StartAnimation sets the enemy's animator trigger that plays the attack.
/// </summary>
public class EnemyParticleWeapon : MonoBehaviour, IEnemyWeapon
{
    public Count damage = new Count(5, 10);
    public float rate = 1;
    public float lifeTime;
    public string trigger = "";

    protected Enemy enemy;
    bool on;
    float next;
    List<Player> inside = new List<Player>();

    public void StartWeapon(Enemy enemy)
    {
        this.enemy = enemy;
        if (lifeTime > 0)
            Destroy(gameObject, lifeTime);
    }

    public virtual void StartAnimation()
    {
        if (trigger != "")
            enemy.AnimSetTrigget(trigger);
    }

    public void StartAnimationAttack()
    {
        if (!on)
            next = 0;
        on = true;
    }

    public virtual void EndAnimationAttack()
    {
        on = false;
    }

    public virtual void Shoot()
    {
    }

    void FixedUpdate()
    {
        inside.RemoveAll(p => p == null);
        if (!on || enemy == null || enemy.die || inside.Count == 0 || Time.time < next)
            return;
        next = Time.time + rate;
        foreach (Player player in inside.ToArray())
            player.DamageMessage(damage.GetCount(), enemy);
    }

    void OnTriggerEnter(Collider other)
    {
        Player player = other.GetComponent<Player>();
        if (player != null && !inside.Contains(player))
            inside.Add(player);
    }

    void OnTriggerExit(Collider other)
    {
        inside.Remove(other.GetComponent<Player>());
    }

    void OnDisable()
    {
        inside.Clear();
    }
}
