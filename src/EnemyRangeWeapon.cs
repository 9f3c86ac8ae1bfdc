using UnityEngine;

/// <summary>
/// A raider's gun or hand: its trigger hurts like EnemyParticleWeapon while the attack is open, and
/// Shoot fires a Bullet ahead when it has one. onAttacked is true from StartAnimation (when it sets a
/// trigger) until EndAnimationAttack.
/// </summary>
public class EnemyRangeWeapon : EnemyParticleWeapon
{
    public GameObject bullet;
    public Transform pointShot;
    public float speedBullet = 15;
    public bool onAttacked;

    public override void StartAnimation()
    {
        if (onAttacked || trigger == "")
            return;
        onAttacked = true;
        base.StartAnimation();
    }

    public override void EndAnimationAttack()
    {
        onAttacked = false;
        base.EndAnimationAttack();
    }

    public override void Shoot()
    {
        if (bullet == null)
            return;
        Transform point = pointShot != null ? pointShot : transform;
        Instantiate(bullet, point.position, Quaternion.identity).GetComponent<Bullet>()
            .ActiveBullet(enemy.transform.forward * speedBullet, damage.GetCount(), enemy);
    }
}
