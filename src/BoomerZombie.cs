/*
 * Drives a melee zombie that walks after its target and, on each AI tick, may switch to a punch or
 * a jump attack. The typeAttack setter is where a state change takes effect: it sets the walk
 * animation, path following and attack triggers before it stores the value. Think picks an attack
 * only in state none. EndAnimationAttack, via NextMove, returns the zombie to none 0.3 s later,
 * and JumpAttack applies the landing hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoomerZombie : Enemy
{
    public enum TypeAttack
    {
        none = 0,
        jump = 1,
        punch = 2
    }
    /// <summary>
    /// Assigning the current value again re-runs its side effects. A value outside the enum skips
    /// the switch and is stored with no side effects.
    /// </summary>
    public int typeAttack
    {
        get
        {
            return _typeAttack;
        }
        set
        {
            switch ((TypeAttack)value)
            {
                case TypeAttack.none:
                    AnimSetBool("Walk", true);
                    FolowingTarget(true);
                    break;
                case TypeAttack.jump:
                    AnimSetBool("Walk", false);
                    FolowingTarget(false);
                    AnimSetTrigget("JumpAttack");
                    break;
                case TypeAttack.punch:
                    AnimSetBool("Walk", false);
                    FolowingTarget(false);
                    AnimSetTrigget("Punch");
                    break;
            }
            _typeAttack = value;
        }
    }
    public ParticleSettingAttack jumpAttack;

    /// <summary>
    /// Main thinking with AI
    /// </summary>
    public override void Think()
    {
        // While an attack runs, the state stays locked until StartFollow resets it to none.
        if (typeAttack != (int)TypeAttack.none)
            return;
        typeAttack = (int)TypeAttack.none;
        agent.SetDestination(target.position);
        float magnitude = (transform.position - target.position).magnitude;
        // Both attacks first need the default weapon's range test. Punch is chosen when the target
        // is within 5 units straight ahead, and jump otherwise.
        bool targetAhead = RayForward(5);
        if (defoltWeapon.MayAttack(magnitude))
        {
            if (targetAhead)
                typeAttack = (int)TypeAttack.punch;
            else typeAttack = (int)TypeAttack.jump;
        }
        if (magnitude > radiusExitTarget)
            target = null;
    }
    public void JumpAttack()
    {
        Instantiate(jumpAttack.particle, transform.position, Quaternion.identity);
        jumpAttack.AudioPlay();
        if (target != null)
        {
            var magnitude = (transform.position - target.position).magnitude;
            if (jumpAttack.MayAttack(magnitude))
                target.GetComponent<IDamage>().DamageMessage(jumpAttack.damage.GetCount(), this);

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
        // Stopping earlier coroutines prevents a pending return to none from firing early when
        // attacks end in quick succession.
        StopAllCoroutines();
        StartCoroutine(StartFollow());
    }
    IEnumerator StartFollow()
    {
        yield return new WaitForSeconds(0.3f);
        typeAttack = (int)TypeAttack.none;
    }
}
