/*
 * A raider that alternates between an attack phase of timeAttack seconds and a wait phase of
 * timeWait seconds. In the attack phase it shoots when the weapon may attack and RayForward
 * passes, and chases otherwise. In the wait phase it stands still with the shot animation off.
 * Both phases share the time accumulator, which is reset on each switch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LowRaider : SimpleRaider
{
    public float timeAttack =10;
    public float timeWait =3;
    public TypeAttack typeAttack;
    /// <summary>
    /// Seconds accumulated in the current phase.
    /// </summary>
    float time;
    public enum TypeAttack { attack,wait }
    public override void Think()
    {
        Vector3 direction = target.position - transform.position;
        float magnitude =direction.magnitude;

        if (typeAttack == TypeAttack.attack) {
            if (defoltWeapon.MayAttack(magnitude) && RayForward(defoltWeapon.distanceAttack.max))
            {
                BackAndShootTarget(direction,magnitude);
                // Only frames spent shooting advance the timer, so time spent chasing lengthens
                // the attack phase.
                time += Time.deltaTime;
                if (time >= timeAttack)
                {
                    typeAttack = TypeAttack.wait;
                    time = 0;
                }                                  
            }
            else { FollowTraget(); }
        }
        // Checked after the attack block, so a switch to wait takes effect in the same frame.
        if (typeAttack == TypeAttack.wait)
        {
            AnimSetFloat("Direction", 0);
            defoltWeapon.EndAnimationAttack();
            AnimSetBool("Shoot",false);
            time += Time.deltaTime;
            if (time >= timeWait)
            {
                time = 0;
                typeAttack = TypeAttack.attack;
            }
        }

    }
    void BackAndShootTarget(Vector3 direction,float magnitude)
    {      
        Attack();
        AnimSetBool("Shoot",true);
        // Backs off when closer than half of max range.
        if (magnitude <= defoltWeapon.distanceAttack.max/2)
        {
            FolowingTarget(true);
            AnimSetFloat("Direction", -1);
            // The destination is 3 units straight away from the target; e.g. with max range 10, a
            // target at 4 units is inside 5 and the raider retreats.
            agent.SetDestination(transform.position + direction.normalized * -3);
        }
        else
        {
            // Outside half range the raider stands still and shoots.
            FolowingTarget(false);
            AnimSetFloat("Direction", 0);
        }
    }
    void FollowTraget()
    {
        AnimSetFloat("Direction", 1);
        AnimSetBool("Shoot", false);
        // Ends any running shot animation before chasing.
        defoltWeapon.EndAnimationAttack();
        FolowingTarget(true);
        agent.SetDestination(target.position);
        AnimSetSpeed(1);
    }
    public void Shoot()
    {
        defoltWeapon.Shoot();
    }
    public override void StartAnimationAttack()
    {
        defoltWeapon.StartAnimationAttack();
    }
    public override void EndAnimationAttack()
    {
        defoltWeapon.EndAnimationAttack();
        // NextMove schedules StartFollow, which re-enables walking and following after one second.
        NextMove();
    }
    public void NextMove()
    {
        StopAllCoroutines();
        StartCoroutine(StartFollow());
    }
    IEnumerator StartFollow()
    {
        yield return new WaitForSeconds(1);
        AnimSetBool("Walk", true);
        FolowingTarget(true);
    }
}
