/*
 * Controls a mutant boss that chooses among three attacks based on where the target is. It uses a
 * swipe or a hook when the target is in front, and a spinning spit attack when it is not. The
 * typeAttack setter applies each state's animation and following, and for spitting it installs a
 * per-tick handler in attackState. Think runs only that handler during an attack and picks a new
 * attack once the state returns to none, which NextMove does 0.2 s after an attack ends. On death
 * the boss unlocks a shelter entry and an achievement, shows the exit button and sends an
 * analytics event.
 */
using Stores;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class BossMutant : Enemy
{
    public enum TypeAttack
    {
        none = 0,
        hook = 1,
        spitter = 2,
        swiping = 3
    }

    /// <summary>
    /// attackState is replaced by plain assignment rather than +=, so at most one handler runs per
    /// tick.
    /// </summary>
    private delegate void AttackStates();
    private event AttackStates attackState;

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
                    // Clearing the handler on none stops leftover attack logic from running while
                    // walking.
                    attackState = null;
                    break;
                case TypeAttack.hook:
                    AnimSetBool("Walk", false);
                    FolowingTarget(false);
                    // The hook handler is not set here; ThrowHook installs Hooking after launching
                    // the hook.
                    AnimSetTrigget("Hook");
                    break;
                case TypeAttack.spitter:
                    AnimSetBool("Walk", false);
                    FolowingTarget(false);
                    attackState = SpitterAround;
                    spitterAttack.StartAnimationAttack();
                    // Spitting lasts timeSpitter seconds.
                    timer = Time.time + timeSpitter;
                    break;
                case TypeAttack.swiping:
                    AnimSetBool("Walk", false);
                    FolowingTarget(false);
                    AnimSetTrigget("Swiping");
                    attackState = null;
                    break;
            }
            _typeAttack = value;
        }
    }

    public Enemy.AttackSetting spitterAttack;
    public float timeSpitter = 5;

    float timer;
    public HookWeapon hookWeapon;
    public EnemyParticleWeapon spray;
    AnalyticsTracker analyticsTracker;

    public override void Start()
    {
        // The spray gets StartWeapon and then EndAnimationAttack, so it starts in its ended attack
        // state until Think starts it.
        spitterAttack.InitWeapon(this);
        spray.StartWeapon(this);
        spray.EndAnimationAttack();
        analyticsTracker = GetComponent<AnalyticsTracker>();
        base.Start();
    }

    /// <summary>
    /// Main thinking with AI
    /// </summary>
    public override void Think()
    {
        // The spray's attack is started on every tick, whatever the state.
        spray.StartAnimationAttack();
        if (typeAttack != (int)TypeAttack.none)
        {
            if (attackState != null)
                attackState();
            return;
        }
        typeAttack = (int)TypeAttack.none;
        agent.SetDestination(target.position);
        float magnitude = (transform.position - target.position).magnitude;
        bool targetAhead = SphereForward(10);
        // Order matters here. With the target ahead, swiping beats the hook whenever both ranges
        // allow it, and spitting is possible only when the target is not ahead.
        if (targetAhead && defoltWeapon.MayAttack(magnitude))
        {
            typeAttack = (int)TypeAttack.swiping;
        }
        else if (!targetAhead && spitterAttack.MayAttack(magnitude))
        {
            typeAttack = (int)TypeAttack.spitter;
        }
        else if (targetAhead && hookWeapon.MayAttack(magnitude))
        {
            typeAttack = (int)TypeAttack.hook;
        }
    }
    /// <summary>
    /// Runs every tick while spitting and turns the boss 10 degrees per call so the spit sweeps
    /// around it. Once timer passes, it ends the spit attack and schedules the return to none.
    /// </summary>
    void SpitterAround()
    {
        LookAtTarget = false;
        transform.Rotate(Vector3.up * 10);
        if (timer < Time.time)
        {
            attackState = null;
            spitterAttack.EndAnimationAttack();
            NextMove();
        }
    }
    void ThrowHook()
    {
        // The aim point is 1.5 units up and one unit past the target along the line from the boss.
        // For example, a target 4 units ahead gives a point 5 units ahead.
        Vector3 dir = (target.position - transform.position).normalized;
        hookWeapon.StartHook(target.position + new Vector3(0, 1.5f, 0) + dir, this);
        attackState = Hooking;
    }

    void Hooking()
    {
        LookAtTarget = false;
        // Polls the hook weapon and leaves the hook state as soon as onAttack turns false.
        if (!hookWeapon.onAttack)
        {
            attackState = null;
            NextMove();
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
        StopAllCoroutines();
        StartCoroutine(StartFollow());
    }
    IEnumerator StartFollow()
    {
        yield return new WaitForSeconds(0.2f);
        // LookAtTarget is restored here because SpitterAround and Hooking turn it off on every
        // tick.
        LookAtTarget = true;
        typeAttack = (int)TypeAttack.none;
    }
    public override void Dead()
    {
        Core.pis.SetDictionaryShelters("shelter489", true);
        RGSSocialPlatforms.UnlickAchievments("ACHIEVEMENT_ID_BOSS_MUTANT");
        Core.hud.ExitBunkerBtn.SetActive(true);
        analyticsTracker.TriggerEvent();
        base.Dead();
    }
}
