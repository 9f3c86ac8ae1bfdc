/*
 * A mutant enemy with a close attack and a jump attack, driven by a typeAttack state whose setter
 * plays the matching animation. Think acts only while the state is none. It chases the target and,
 * when SphereForward(20) passes, picks the default attack if in range or the jump within
 * jumpDistation, saving the target's position. At the end of an attack animation, NextMove waits
 * one second and returns to none. While moveJump is set, Think pulls the body toward the saved
 * point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JumperMutant : Enemy
{

    /// <summary>
    /// Max distance for the jump; e.g. a target at 3.5 units, out of default weapon range, gets the
    /// jump.
    /// </summary>
    public float jumpDistation = 4;
    public enum TypeAttack { none, defolt, jump }
    Vector3 lastPointTarget;
    bool moveJump;
    /// <summary>
    /// Stored as an int in _typeAttack; values outside TypeAttack are still stored but start no
    /// animation.
    /// </summary>
    public int typeAttack
    {
        get { return _typeAttack; }
        set
        {
            // Setting the value starts that attack's animation.
            switch (((TypeAttack)value))
            {
                case TypeAttack.none:
                    {
                        AnimSetBool("Walk",true);
                        FolowingTarget(true);

                    }
                    break;
                case TypeAttack.defolt:
                    {
                        AnimSetBool("Walk", false);
                        FolowingTarget(false);
                        defoltWeapon.StartAnimation();

                    }
                    break;
                case TypeAttack.jump:
                    {
                        AnimSetBool("Walk", false);
                        FolowingTarget(false);
                        AnimSetTrigget("JumpAttack");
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
        if (moveJump) {
            // Lerp with speedMove * deltaTime covers a fraction of the remaining gap each frame,
            // so the approach slows near the point; e.g. speedMove 5 at 0.02 s covers 10% of the
            // gap.
            transform.position = Vector3.Lerp(transform.position, lastPointTarget, speedMove * Time.deltaTime);
        }
        // During an attack nothing below runs; only StartFollow puts the state back to none.
        if (typeAttack != (int)TypeAttack.none) return;
        // Reassigning none re-runs the setter, re-applying Walk and following on every call.
        typeAttack = (int)TypeAttack.none;
        agent.SetDestination(target.position);
        float magnitude = (transform.position - target.position).magnitude;
        
        // Both attacks require SphereForward(20) to pass; when both fit, the default weapon wins.
        if (SphereForward(20))
        if (defoltWeapon.MayAttack(magnitude))
        {
                typeAttack = (int)TypeAttack.defolt;
        }
        else if(magnitude <= jumpDistation)
        {
                typeAttack = (int)TypeAttack.jump;
                // The position is captured once at jump start, so the jump heads to where the
                // target was then.
                lastPointTarget = target.position;
        }
    }
    public void SetMoveJump(int value) {
        // Animation events pass 0 to start the jump motion and any other value to stop it.
        moveJump = value == 0;
    }
    public override void StartAnimationAttack()
    {
        defoltWeapon.StartAnimationAttack();
    }
    public override void EndAnimationAttack()
    {
        defoltWeapon.EndAnimationAttack();
        NextMove();
    }
    public void NextMove()
    {
        // Cancels a pending StartFollow so only the latest attack end schedules the return to
        // none.
        StopAllCoroutines();
        StartCoroutine(StartFollow());
    }
    IEnumerator StartFollow()
    {
        yield return new WaitForSeconds(1);
        typeAttack = (int)TypeAttack.none;
        AnimSetBool("Walk", true);
        FolowingTarget(true);
    }
}
