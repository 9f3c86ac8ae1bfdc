/*
 * A zombie with four states (none, jump, punch and scream), each set through typeAttack. Its
 * setter fires the matching animation trigger and stops movement for the attacks. Think chooses
 * from the distance and SphereForward(10): punch or jump when the default weapon may attack,
 * scream when the target is ahead, and the jump area attack when it is not. Animation events route
 * hit timing to the weapon of the current state, JumpAttack applies area damage, and the attack
 * end returns to none after 0.3 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpitterBoomerZombie : Enemy
{
    /// <summary>
    /// Particle, sound, range and damage for the jump, applied in JumpAttack rather than through
    /// defoltWeapon.
    /// </summary>
    public ParticleSettingAttack jumpAttack;
    public AttackSetting screemAttack;

    public enum TypeAttack { none, jump, punch, scream }
    public override void Start()
    {
        // The scream attack is initialised before base.Start runs.
        screemAttack.InitWeapon(this);
        base.Start();
    }
    public override void OnEnable()
    {
        base.OnEnable();
        // Ends any scream state left from before the object was disabled.
        screemAttack.EndAnimationAttack();
    }
    public int typeAttack
    {
        get { return _typeAttack; }
        set
        {
            // Each attack stops movement and fires its animation trigger.
            switch (((TypeAttack)value))
            {
                case TypeAttack.none:
                    {

                        AnimSetBool("Walk", true);
                        FolowingTarget(true);

                    }
                    break;
                case TypeAttack.jump:
                    {
                        AnimSetBool("Walk", false);
                        FolowingTarget(false);
                        AnimSetTrigget("JumpAttack");
                    }
                    break;
                case TypeAttack.punch:
                    {
                        AnimSetBool("Walk", false);
                        FolowingTarget(false);
                        AnimSetTrigget("Punch");
                    }
                    break;
                case TypeAttack.scream:
                    {
                        AnimSetBool("Walk", false);
                        FolowingTarget(false);
                        AnimSetTrigget("Scream");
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
        // Attacks block Think until StartFollow sets none again.
        if (typeAttack != (int)TypeAttack.none) return;
        typeAttack = (int)TypeAttack.none;
        agent.SetDestination(target.position);
        float magnitude = (transform.position - target.position).magnitude;
        // Computed once and shared by every branch below.
        bool forwardPositionTarget = SphereForward(10);
        if (defoltWeapon.MayAttack(magnitude))
        {
            // In default range: punch when the target is ahead, jump when it is not.
            if (forwardPositionTarget) {
                typeAttack = (int)TypeAttack.punch;
            }
            else
            {
                typeAttack = (int)TypeAttack.jump;
            }
        }
        else if (forwardPositionTarget && screemAttack.MayAttack(magnitude))
        {
            // Reached only when out of default range, with the target ahead and within scream
            // range.
            typeAttack = (int)TypeAttack.scream;
        }
        else if (!forwardPositionTarget && jumpAttack.MayAttack(magnitude))
        {
            // Reached when out of default range, not ahead and within jump range; otherwise the
            // state stays none and the zombie keeps chasing.
            typeAttack = (int)TypeAttack.jump;
        }

        if (magnitude > radiusExitTarget)
        {
            target = null;
        }
    }
    public override void StartAnimationAttack()
    {     
        // Jump has no case here because its hit comes from JumpAttack; none is ignored too.
        switch (((TypeAttack)typeAttack))
        {
            case TypeAttack.punch:
                {
                    defoltWeapon.StartAnimationAttack();
                }
                break;
            case TypeAttack.scream:
                {
                    screemAttack.StartAnimationAttack();
                }
                break;
        }
    }
    public override void EndAnimationAttack()
    {
        // Both weapons are ended whichever attack ran, then the return to none is scheduled.
        defoltWeapon.EndAnimationAttack();
        screemAttack.EndAnimationAttack();
        NextMove();
    }
    public void JumpAttack()
    {
        Instantiate(jumpAttack.particle, transform.position, Quaternion.identity);
        jumpAttack.AudioPlay();

        // Particle and sound play even with no target; damage needs a target within jumpAttack
        // range when this runs.
        if (target != null)
        {
            float magnitude = (transform.position - target.position).magnitude;
            if (jumpAttack.MayAttack(magnitude))
            {
                // Damage goes through the target's IDamage component, with this enemy passed
                // along.
                target.GetComponent<IDamage>().DamageMessage(jumpAttack.damage.GetCount(),this);
            }
        }
    }
    public void NextMove()
    {
        StopAllCoroutines();
        StartCoroutine(StartFollow());
    }
    IEnumerator StartFollow()
    {
        yield return new WaitForSeconds(0.3f);
        typeAttack = (int)TypeAttack.none;
    }
    public override void Dead()
    {
        // Ending attacks first stops both weapons and schedules the return to none before the base
        // death handling.
        EndAnimationAttack();
        base.Dead();
    }
}
