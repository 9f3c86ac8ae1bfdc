/*
 * Controls a zombie boss that chooses among a punch, a swiping attack and a jump attack based on
 * distance and whether the target is in front. The typeAttack setter applies each state's
 * animation and following. Think picks a new attack only in state none, and EndAnimationAttack
 * returns to none 0.3 s later through NextMove. During a jump, SetMoveJump fixes a landing point
 * and Think slides the boss toward it on each tick. JumpAttack deals the landing damage and
 * Swiping spawns a particle weapon. On death the boss unlocks a shelter entry and an achievement
 * and shows the exit button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossZombie : Enemy
{
    public enum TypeAttack
    {
        none = 0,
        jump = 1,
        punch = 2,
        swiping = 3
    }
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
                case TypeAttack.swiping:
                    AnimSetBool("Walk", false);
                    FolowingTarget(false);
                    AnimSetTrigget("Swiping");
                    break;
            }
            _typeAttack = value;
        }

    }
    public ParticleSettingAttack jumpAttack;
    public ParticleSettingAttack swimpAttack;
    Vector3 lastPointTarget;
    private bool moveJump = false;

    /// <summary>
    /// A value of 0 turns jump movement on and any other value turns it off. Every call recomputes
    /// the landing point one unit short of the target on the line from the boss; for example, a
    /// target 6 units away gives a point 5 units toward it.
    /// </summary>
    public void SetMoveJump(int value)
    {
        moveJump = value == 0;
        lastPointTarget = target.position - (target.position - transform.position).normalized;
    }
    /// <summary>
    /// Main thinking with AI
    /// </summary>
    public override void Think()
    {
        if (moveJump && typeAttack == (int)TypeAttack.jump)
            transform.position = Vector3.Lerp(transform.position, lastPointTarget, speedMove / 2 * Time.deltaTime);
        if (typeAttack != (int)TypeAttack.none)
            return;
        typeAttack = (int)TypeAttack.none;
        agent.SetDestination(target.position);
        float magnitude = (transform.position - target.position).magnitude;
        bool targetAhead = SphereForward(10);
        // Punch wins whenever the target is in the default weapon's range, regardless of facing.
        // Swiping needs the target ahead, and jumping needs it not ahead.
        if (defoltWeapon.MayAttack(magnitude))
        {
            typeAttack = (int)TypeAttack.punch;
        }
        else if (targetAhead && swimpAttack.MayAttack(magnitude))
        {
            typeAttack = (int)TypeAttack.swiping;
        }
        else if (!targetAhead && jumpAttack.MayAttack(magnitude))
        {
            typeAttack = (int)TypeAttack.jump;
        }
    }
    public void JumpAttack()
    {
        Instantiate(jumpAttack.particle, transform.position, Quaternion.identity);
        jumpAttack.AudioPlay();
        if (target != null)
        {
            var magnitude = (transform.position - target.position).magnitude;
            // Damage uses jumpAttack's range measured at landing time.
            if (jumpAttack.MayAttack(magnitude))
                target.GetComponent<IDamage>().DamageMessage(jumpAttack.damage.GetCount(), this);

        }
    }
    public void Swiping()
    {
        // Each swipe creates its own particle weapon at the boss, facing the boss's direction, and
        // starts it with this boss as owner.
        var part = Instantiate(swimpAttack.particle, transform.position, transform.rotation).GetComponent<EnemyParticleWeapon>();
        swimpAttack.AudioPlay();
        part.StartWeapon(this);
        part.StartAnimationAttack();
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
        Core.pis.SetDictionaryShelters("shelter236", true);
        RGSSocialPlatforms.UnlickAchievments("ACHIEVEMENT_ID_BOSS_ZOMBIE");
        Core.hud.ExitBunkerBtn.SetActive(true);
        base.Dead();
    }
}
