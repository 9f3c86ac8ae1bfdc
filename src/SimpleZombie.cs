/*
 * A melee zombie with a none/punch state held in _typeAttack, whose setter updates animation and
 * movement. Think acts only in the none state. It chases the target, starts the punch when the
 * default weapon may attack, and drops the target beyond radiusExitTarget. The end of the attack
 * animation schedules a return to none after 0.3 seconds, which lets Think act again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SimpleZombie : Enemy
{

    public enum TypeAttack { none, punch }
    public int typeAttack
    {
        get { return _typeAttack; }
        set
        {
            // The punch keeps walking and following.
            switch (((TypeAttack)value))
            {
                case TypeAttack.none:
                    {

                        AnimSetBool("Walk", true);
                        FolowingTarget(true);
                    }
                    break;
                case TypeAttack.punch:
                    {

                        AnimSetBool("Walk", true);
                        FolowingTarget(true);
                        defoltWeapon.StartAnimation();
                    }
                    break;
                default:
                    {
                        break;
                    }
            }
            _typeAttack = value;
        }
    }


    public override void Think()
    {
        // While punching, Think skips all logic, including the exit-distance check below.
        if (typeAttack != (int)TypeAttack.none) return;
        typeAttack = (int)TypeAttack.none;
        agent.SetDestination(target.position);
        float magnitude = (transform.position - target.position).magnitude;
        if (defoltWeapon.MayAttack(magnitude))
        {
            typeAttack = (int)TypeAttack.punch;
        }

        // E.g. with radiusExitTarget 15, a target at 16 units is dropped and the chase ends.
        if (magnitude > radiusExitTarget)
        {
            target = null;
        }
    }
    public override void StartAnimationAttack()
    {
        base.StartAnimationAttack();
    }
    public override void EndAnimationAttack()
    {
        base.EndAnimationAttack();
        NextMove();
    }
    public void NextMove()
    {
        // Restarting the coroutine keeps only one pending return to none.
        StopAllCoroutines();
        StartCoroutine(StartFollow());
    }
    IEnumerator StartFollow()
    {
        yield return new WaitForSeconds(0.3f);
        typeAttack = (int)TypeAttack.none; 
    }
}
