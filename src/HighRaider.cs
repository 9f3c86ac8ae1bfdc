/*
 * A raider that chooses each Think call between its ranged default weapon, a hand attack and
 * chasing, based on the distance to the target. When the default weapon may attack and RayForward
 * passes at its max range, it starts the hand attack if that is in range, or keeps shooting
 * otherwise. In every other case it walks toward the target. Attack animation events are routed to
 * the hand attack.
 */
using UnityEngine;

public class HighRaider : SimpleRaider
{
    public AttackSetting handAttack;


    public override void Start()
    {
        base.Start();
        handAttack.InitWeapon(this);
    }
    public override void Think()
    {
        Vector3 direction = target.position - transform.position;
        float magnitude = direction.magnitude;
        if (defoltWeapon.MayAttack(magnitude) && RayForward(defoltWeapon.distanceAttack.max))
        {
            AttackTarget(magnitude);
        }
        else { FollowTraget(); }
    }
    void AttackTarget(float magnitude)
    {
        // Returns early while handAttack reports onAttacked, so a running hand attack is not
        // restarted or replaced by shooting.
        if (handAttack.onAttacked) return;
        if (handAttack.MayAttack(magnitude))
        {
            FolowingTarget(false);
            AnimSetFloat("Direction", 0);
            AnimSetBool("Shoot", false);
            AnimSetSpeed(1);
            handAttack.StartAnimation();
            // The default weapon's attack animation is ended so the hand attack takes over alone.
            defoltWeapon.EndAnimationAttack();
        }
        else
        {           
            Attack();
            AnimSetBool("Shoot", true);
        }
      
    }
    void FollowTraget()
    {
        AnimSetFloat("Direction", 1);
        AnimSetBool("Shoot", false);
        FolowingTarget(true);
        agent.SetDestination(target.position);
        AnimSetSpeed(1);
    }
    public void Shoot()
    {
        defoltWeapon.Shoot();
    }
    /// <summary>
    /// Only the hand attack reacts to these events; the default weapon's shot goes through Shoot.
    /// </summary>
    public override void StartAnimationAttack()
    {
        handAttack.StartAnimationAttack();
    }
    public override void EndAnimationAttack()
    {
        handAttack.EndAnimationAttack();
    }
}
