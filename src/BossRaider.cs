/*
 * Controls a raider boss that cycles through timed phases. It shoots for timeShooting seconds,
 * then spins and throws grenades for timeThrow seconds, then shoots again. Every timeCalling
 * seconds, a call for reinforcements cuts into whatever phase is running. The typeAttack setter
 * sets up each phase and puts its per-tick handler into attackState, which Think calls on every
 * tick. Grenades are created in the right hand by InstantiateGranade and released by Throw.
 * EndThrowGranads and EndCalling switch back to shooting one second later through waitNextEvent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossRaider : SimpleRaider
{
    public enum TypeAttack
    {
        none = 0,
        shooting = 1,
        throwing = 2,
        callFrieds = 3
    }
    private delegate void AttackStates();

    /// <summary>
    /// Think calls attackState without a null check, so every phase it enters must install a
    /// handler.
    /// </summary>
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
                    LookAtTarget = true;
                    break;
                case TypeAttack.shooting:
                    defoltWeapon.SetActive(true);
                    attackState = Shooting;
                    // timer marks the end of shooting; Shooting checks it each tick and switches
                    // to throwing once it passes.
                    timer = Time.time + timeShooting;
                    LookAtTarget = true;
                    break;
                case TypeAttack.throwing:
                    StartThrowGranads();
                    attackState = ThrowingGrenade;
                    LookAtTarget = false;
                    break;
                case TypeAttack.callFrieds:
                    defoltWeapon.SetActive(false);
                    // A call that cuts a throw short ends the throw: the held grenade goes, the throw animation stops.
                    Throw();
                    AnimSetBool("Throw", false);
                    AnimSetTrigget("Cry");
                    // The wave spawns in a coroutine at one enemy per second while the cry
                    // animation plays and the room's fake doors open.
                    StartCoroutine( waveFriends.IInstantiate(curentRoom.GetPointsExit(), target) );
                    attackState = Calling;
                    curentRoom.OpenFakeDoors();
                    LookAtTarget = true;
                    break;
            }
            _typeAttack = value;
        }
    }


    #region Field
    public Enemy.AttackSetting handAttack;
    public float timeShooting = 10f;
    public float timeThrow = 5f;
    public float timeCalling = 30f;
    public GameObject granadePref;
    public float speedRotTrhrow = 5f;

    /// <summary>
    /// Holds the spawn waves as Friend groups. curentWave picks the group for the next call and
    /// wraps after the last one, so with 3 waves the calls spawn groups 0, 1, 2, 0 and so on.
    /// </summary>
    [System.Serializable]
    public class CallFriends
    {
        [System.Serializable]
        public class Friend
        {
            public GameObject[] friends;
            public GameObject this[int i]
            {
                get
                {
                    return friends[i];
                }
            }
            public int Length
            {
                get
                {
                    return friends.Length;
                }
            }
        }
        public Friend[] friends;
        public int curentWave = 0;

        public IEnumerator IInstantiate(Vector3[] points, Transform target)
        {
            for(int i = 0; i < friends[curentWave].Length; i++)
            {
                yield return new WaitForSeconds(1);
                Enemy friend;
                // As master client in a room, the enemy is created as a Photon scene object from
                // the prefab's name under Enemy/. In any other case, including a non-master client
                // in a room, the prefab is instantiated locally. Each enemy appears at a randomly
                // chosen exit point.
                if (PhotonNetwork.inRoom && PhotonNetwork.isMasterClient)
                    friend = PhotonNetwork.InstantiateSceneObject("Enemy/" + friends[curentWave][i].name, points[Random.Range(0, points.Length)], Quaternion.identity, 0, null).GetComponent<Enemy>();
                else
                    friend = Instantiate(friends[curentWave][i], points[Random.Range(0, points.Length)], Quaternion.identity).GetComponent<Enemy>();
                // Each spawned enemy receives the boss's target immediately.
                friend.target = target;

            }
            // The wave index advances only after the whole group has spawned.
            curentWave++;
            if (curentWave == friends.Length)
                curentWave = 0;
        }
    }

    public CallFriends waveFriends;

    float timer, timerCalling;
    #endregion
    Grenade heldGrenade;
    #region Methods
    public AudioMix throwingGranadeClip;
    public override void Think()
    {
        // The first Think starts shooting and arms the call timer.
        if (typeAttack == (int)TypeAttack.none)
        {
            typeAttack = (int)TypeAttack.shooting;
            timerCalling = Time.time + timeCalling;
        }
        // The call timer is checked every tick in any phase, so a call can interrupt shooting or
        // throwing. It is re-armed here and again in EndCalling.
        if (timerCalling < Time.time)
        {
            typeAttack = (int)TypeAttack.callFrieds;
            timerCalling = Time.time + timeCalling;
        }
        attackState();
    }
    void Shooting()
    {
        float magnitude = (target.position - transform.position).magnitude;
        // Firing needs both weapon range and a clear ray out to the weapon's maximum range;
        // otherwise the boss walks toward the target.
        if (defoltWeapon.MayAttack(magnitude) && RayForward(defoltWeapon.distanceAttack.max))
        {
            AttackTarget(magnitude);
        }
        else
        {
            FollowTraget();
        }


        if (timer < Time.time)
        {
            typeAttack = (int)TypeAttack.throwing;
        }
    }

    private void AttackTarget(float magnitude)
    {
        // A running hand attack blocks everything else until it ends.
        if (handAttack.onAttacked)
            return;
        // When the target is close enough for handAttack, the boss stops, ends shooting and plays
        // the melee animation. Further out, it fires the default weapon.
        if (handAttack.MayAttack(magnitude))
        {
            FolowingTarget(false);
            AnimSetFloat("Direction", 0);
            AnimSetBool("Shoot", false);
            AnimSetSpeed(1);
            handAttack.StartAnimation();
            defoltWeapon.EndAnimationAttack();
        }
        else
        {
            Attack();
            AnimSetBool("Shoot", true);
        }
    }

    private void FollowTraget()
    {
        AnimSetFloat("Direction", 1);
        AnimSetBool("Shoot", false);
        FolowingTarget(true);
        agent.SetDestination(target.position);
        AnimSetSpeed(1);
    }

    public void StartThrowGranads()
    {
        timer = Time.time + timeThrow;
        AnimSetBool("Throw", true);
        AnimSetTrigget("Attack");
        defoltWeapon.SetActive(false);
        AnimSetFloat("Direction", 0);
        AnimSetBool("Shoot", false);
        // During the throw phase the agent is stopped and the boss only spins in ThrowingGrenade.
        agent.isStopped = true;
        AnimSetFloat("SpeedThrow", speedRotTrhrow);
    }

    void ThrowingGrenade()
    {
        // Turns speedRotTrhrow degrees per tick, the same value that sets the throw animation
        // speed, so grenades leave in changing directions.
        transform.Rotate(Vector3.up * speedRotTrhrow);
        if (timer < Time.time)
        {
            EndThrowGranads();
        }
    }

    public void Throw()
    {
        // A throw event that comes after the phase's end (or a call) threw the grenade finds none held.
        if (heldGrenade == null)
            return;
        Core.sound.PlayOneShot(throwingGranadeClip);
        heldGrenade.ThrowGranade(transform.forward * 0.35f, 10, this);
        // Clearing the reference makes later Throw calls do nothing until InstantiateGranade makes
        // a new grenade.
        heldGrenade = null;
    }

    public void InstantiateGranade()
    {
        var hand = anim.GetBoneTransform(HumanBodyBones.RightHand);
        heldGrenade = Instantiate(granadePref, hand.position, hand.rotation).GetComponent<Grenade>();
        // Parenting the grenade to the first hand weapon object makes it follow the hand until
        // thrown.
        heldGrenade.transform.SetParent(handAttack.weaponsGO[0].transform);

    }

    public void EndThrowGranads()
    {
        // A grenade still held when the phase ends is thrown rather than left in the hand.
        if(heldGrenade != null)
        {
            Throw();
        }
        AnimSetBool("Throw", false);
        // The setter sets timer again when waitNextEvent switches to shooting one second later, so
        // that later value is the one Shooting sees.
        timer = Time.time + timeShooting;
        StartCoroutine(waitNextEvent(TypeAttack.shooting));
    }

    void Calling()
    {
       
    }
    public void EndCalling()
    {
        // Re-arming timerCalling here makes the next call come timeCalling seconds after this call
        // ends, not after it began.
        timer = Time.time + timeShooting;
        timerCalling = Time.time + timeCalling;
        StartCoroutine(waitNextEvent(TypeAttack.shooting));
    }

    IEnumerator waitNextEvent(TypeAttack type, float time = 1)
    {
        yield return new WaitForSeconds(time);
        typeAttack = (int)type;
    }
    public override void Start()
    {
        base.Start();
        handAttack.InitWeapon(this);
    }
    public override void Dead()
    {
        Core.pis.SetDictionaryShelters("shelter334", true);
        RGSSocialPlatforms.UnlickAchievments("ACHIEVEMENT_ID_BOSS_RAIDER");
        base.Dead();
        Core.hud.ExitBunkerBtn.SetActive(true);
    }
    /// <summary>
    /// Attack animation events are routed to the hand attack.
    /// </summary>
    public override void StartAnimationAttack()
    {
        handAttack.StartAnimationAttack();
    }
    public override void EndAnimationAttack()
    {
        handAttack.EndAnimationAttack();
    }
    public void Shoot()
    {
        defoltWeapon.Shoot();
    }
    #endregion
}
