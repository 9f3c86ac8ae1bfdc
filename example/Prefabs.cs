// The prefabs the engine would load from asset files: item prefabs by id, every enemy and boss with its weapons and clips,
// the loot bags and containers, the bullet and the grenade; the network ones registered under their Resources paths.
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Analytics;
using static Build;

public static partial class Prefabs
{
    /// <summary>
    /// RegisterPrefabs builds these shared objects once, and SetItem copies bullet and muzzle into
    /// ranged items, so an item set before RegisterPrefabs runs would get null for both.
    /// </summary>
    static GameObject bullet, dust, grenade, swipe;
    static ParticleSystem muzzle;

    // Loot tables by catalogue id: food and water 0-13, medicine 14-19, melee 20-31, ranged 32-43, clothes 44-59.
    static readonly int[] food = Ids(0, 20), gear = Ids(20, 40), raider = Ids(8, 30), mutant = Ids(12, 12), boss = Ids(14, 46);

    static int[] Ids(int from, int count) => Enumerable.Range(from, count).ToArray();

    // A catalogue item's world prefab: a dropped item to pick up; a weapon also with its Weapon part, bullet and effects.
    static partial void SetItem(ItemObject item)
    {
        var go = Prefab(item.name);
        go.layer = 2;
        Body(go, true);
        // Every item gets a solid 0.6 by 0.4 by 0.8 box centred 0.4 forward; weapons disable it
        // below.
        var box = Box(go, new Vector3(0.6f, 0.4f, 0.8f), false, new Vector3(0, 0, 0.4f));
        go.Add<ContainerItem>();
        go.Add<Outline>().enabled = false;
        go.Add<AudioSource>();
        go.Add<PhotonView>();
        if (item.type == TypeItem.weapon)
        {
            box.enabled = false;
            var s = item.settingWeapon;
            // The shot sound is looked up by the item's own name.
            s.shotAudio = Sound(item.name);
            Weapon w;
            if (item.typeWeapon == TypeWeapon.ranged)
            {
                var r = go.Add<RangedWeapons>();
                // The shot point is a child at the item's origin, and every ranged item shares the
                // one bullet and muzzle.
                r.pointShot = Obj("Point", go.transform).transform;
                s.bullet = bullet;
                s.particle = muzzle;
                w = r;
            }
            else
                w = go.Add<MeleeWeapon>();
            w.rot = Quaternion.identity;
        }
        item.prefab = go;
        // The item is registered under "Items/" plus its name, for example "Items/Pistol".
        Resources.Register("Items/" + item.name, go);
    }

    static partial void RegisterPrefabs()
    {
        bullet = Prefab("Bullet");
        bullet.layer = 2;
        Sphere(bullet, 0.2f);
        bullet.Add<Bullet>();
        muzzle = Particle("Muzzle");
        dust = Particle("Dust").gameObject;
        grenade = Prefab("Grenade");
        grenade.Add<Grenade>().explosion = Particle("Explosion").gameObject;
        swipe = Prefab("Swipe");
        swipe.layer = 2;
        // The swipe box is 4 by 2 by 4, centred at (0, 1, 2), so it covers 0 to 4 ahead and 0 to 2
        // up. Its damage and life come from the prefab itself.
        Box(swipe, new Vector3(4, 2, 4), true, new Vector3(0, 1, 2));
        var sw = swipe.Add<EnemyParticleWeapon>();
        sw.damage = new Count(15, 25);
        sw.lifeTime = 0.5f;

        // The two bags get no table and show as "Bag", Box uses the food table, and Locker the
        // gear table; each is registered under "Loot/" plus its name.
        foreach (var (n, loot) in new (string, int[])[] { ("Loot_Bag_1", null), ("Loot_Bag_2", null), ("Box", food), ("Locker", gear) })
            Resources.Register("Loot/" + n, Container(Prefab(n), n.StartsWith("Loot") ? "Bag" : n, loot, 1, 3).gameObject);

        // These clips are shared by several enemies. swing is also named "Punch", but it runs 1.2
        // with its attack window between 0.5 and 0.8.
        var punch = Clip("Punch", 0.8f, "StartAnimationAttack@0.3 EndAnimationAttack@0.6");
        var shoot = Clip("Shoot", 1f, "Shoot@0.3");
        var swing = Clip("Punch", 1.2f, "StartAnimationAttack@0.5 EndAnimationAttack@0.8");
        var jump = Clip("JumpAttack", 1f, "JumpAttack@0.6 EndAnimationAttack@0.9");

        var sz = Mob<SimpleZombie>("SimpleZombie", "Zombie", 60, 2.5f, food, punch);
        // The attack range is 0 to 2. The Hands weapon uses the default reach 2 and width 1.5 and
        // plays the "Punch" trigger.
        sz.defoltWeapon = Attack(sz, 0, 2, Arm<EnemyParticleWeapon>(sz.gameObject, "Hands", 5, 10, "Punch"));

        var bz = Mob<BoomerZombie>("BoomerZombie", "Boomer", 120, 2, food, punch, jump);
        bz.defoltWeapon = Attack(bz, 0, 2, Arm<EnemyParticleWeapon>(bz.gameObject, "Hands", 10, 15));
        // Area attacks take a distance range, then a damage range, then a particle: here distance
        // 0-4 and damage 10-20.
        bz.jumpAttack = Area(0, 4, 10, 20, dust);

        var sb = Mob<SpitterBoomerZombie>("SpitterBoomerZombie", "Spitter", 100, 2.2f, food, punch, jump,
            Clip("Scream", 1.5f, "StartAnimationAttack@0.3 EndAnimationAttack@1.3"));
        sb.defoltWeapon = Attack(sb, 0, 2, Arm<EnemyParticleWeapon>(sb.gameObject, "Hands", 8, 12));
        // The spit box is 2 wide and 8 long, centred 4 ahead, and it fires at ranges 3 to 8.
        sb.screemAttack = Attack(sb, 3, 8, Arm<EnemyParticleWeapon>(sb.gameObject, "Spit", 4, 8, "", 8, 2));
        sb.jumpAttack = Area(0, 6, 8, 15, dust);

        var jm = Mob<JumperMutant>("JumperMutant", "Mutant", 80, 4, mutant, punch,
            Clip("JumpAttack", 1f, "SetMoveJump=0@0.1 StartAnimationAttack@0.2 SetMoveJump=1@0.26 EndAnimationAttack@0.6"));
        jm.defoltWeapon = Attack(jm, 0, 2.2f, Arm<EnemyParticleWeapon>(jm.gameObject, "Claws", 8, 14, "Punch"));
        jm.jumpDistation = 6;

        var sr = Mob<SimpleRaider>("SimpleRaider", "Raider", 70, 3, raider, swing);
        // Both raider weapons start inactive. Attack passes only the first of them to the setting.
        sr.weapons = new[] { Melee(sr, "Bat", 5, 9), Melee(sr, "Knife", 4, 7) };
        sr.defoltWeapon = Attack(sr, 0, 2, sr.weapons);

        var lr = Mob<LowRaider>("LowRaider", "Raider", 60, 3, raider, shoot);
        // Guns have reach 0, so they get no box; the attack range is 0 to 14, with timeAttack 4
        // and timeWait 2.
        lr.weapons = new[] { Gun(lr, "Pistol", 3, 5), Gun(lr, "Rifle", 4, 7) };
        lr.defoltWeapon = Attack(lr, 0, 14, lr.weapons);
        lr.timeAttack = 4;
        lr.timeWait = 2;

        var hr = Mob<HighRaider>("HighRaider", "Raider", 100, 3, raider, shoot, swing);
        hr.weapons = new[] { Gun(hr, "Rifle", 4, 7) };
        hr.defoltWeapon = Attack(hr, 0, 14, hr.weapons);
        // A true last argument makes the hand weapon start active, unlike the guns.
        hr.handAttack = Attack(hr, 0, 2.5f, Melee(hr, "Hand", 8, 14, true));

        var zBoss = Mob<BossZombie>("BossZombie", "Zombie boss", 600, 3, boss, punch,
            Clip("JumpAttack", 1.2f, "SetMoveJump=0@0.1 JumpAttack@0.8 SetMoveJump=1@0.85 EndAnimationAttack@1"),
            Clip("Swiping", 1f, "Swiping@0.4 EndAnimationAttack@0.8"));
        zBoss.defoltWeapon = Attack(zBoss, 0, 2.5f, Arm<EnemyParticleWeapon>(zBoss.gameObject, "Hands", 15, 25, "", 3, 2));
        zBoss.jumpAttack = Area(0, 10, 20, 30, dust);
        // The swipe attack has damage 0-0 here because the swipe prefab carries its own damage of
        // 15-25.
        zBoss.swimpAttack = Area(2.5f, 4, 0, 0, swipe);

        var rBoss = Mob<BossRaider>("BossRaider", "Raider boss", 500, 3, boss, shoot, swing,
            Clip("Throw", 1.2f, "InstantiateGranade@0.2 Throw@0.8"), Clip("Cry", 3f, "EndCalling@2.9"));
        rBoss.weapons = new[] { Gun(rBoss, "MachineGun", 4, 6) };
        rBoss.defoltWeapon = Attack(rBoss, 0, 15, rBoss.weapons);
        rBoss.handAttack = Attack(rBoss, 0, 2.5f, Melee(rBoss, "RightHand", 12, 20, true));
        rBoss.granadePref = grenade;
        rBoss.throwingGranadeClip = Sound("Throw");
        rBoss.timeShooting = 8;
        rBoss.timeThrow = 4;
        rBoss.timeCalling = 25;
        // Each Friend is one wave of prefab objects: first SimpleRaider with LowRaider, then
        // HighRaider with SimpleRaider.
        rBoss.waveFriends = new BossRaider.CallFriends { friends = new[] { Wave(sr, lr), Wave(hr, sr) } };

        var mBoss = Mob<BossMutant>("BossMutant", "Mutant boss", 700, 3.5f, boss,
            Clip("Swiping", 1f, "StartAnimationAttack@0.3 EndAnimationAttack@0.7"), Clip("Hook", 0.6f, "ThrowHook@0.3"));
        var go = mBoss.gameObject;
        go.Add<AnalyticsTracker>().eventName = "BossMutantKilled";
        mBoss.defoltWeapon = Attack(mBoss, 0, 3, Arm<EnemyParticleWeapon>(go, "Claws", 15, 25, "", 3.5f, 2.5f));
        var spit = Arm<EnemyParticleWeapon>(go, "Spit", 3, 6, "", 10, 2);
        // Arm returns a GameObject, so the rate is set through GetComponent.
        spit.GetComponent<EnemyParticleWeapon>().rate = 0.5f;
        mBoss.spitterAttack = Attack(mBoss, 3, 6, spit);
        mBoss.speedRot = 6;
        var spray = Obj("Spray", go.transform);
        spray.layer = 2;
        Sphere(spray, 2.5f);
        mBoss.spray = spray.Add<EnemyParticleWeapon>();
        mBoss.spray.damage = new Count(1, 3);
        var hook = Obj("Hook", go.transform, new Vector3(0, 1, 1));
        hook.layer = 2;
        Sphere(hook, 0.6f);
        mBoss.hookWeapon = hook.Add<HookWeapon>();
        mBoss.hookWeapon.distanceAttack = new Count(6, 16);
        // This runs after every Mob call, so the radius of 20 overrides the 14 that Mob sets.
        foreach (var b in new Enemy[] { zBoss, rBoss, mBoss })
        {
            b.individualHP = true;
            b.radiusFindTarget = 20;
        }
    }

    // A container: its loot table ids, or none for a loot bag that gets its items from a dead enemy.
    static ObjectInventory Container(GameObject go, string name, int[] loot, int min, int max)
    {
        go.Add<PhotonView>();
        go.Add<Outline>().enabled = false;
        var inv = go.Add<ObjectInventory>();
        inv.nameShow = name;
        inv.count = new BaseInventory.Count(min, max);
        // Only a container with a table generates items at random. A null table gives an empty
        // config list, which matches loot bags being filled from outside.
        inv.randomGenerate = loot != null;
        inv.CombineWithOther = true;
        // Every id in the table gets probability 40 and a maximum count of 2; for example, Box
        // gets 20 such entries.
        go.Add<FastItemGenerateConfig>().items = (loot ?? new int[0])
            .Select(i => new FastItemGenerate { index = i, probability = 40, maxCount = 2 }).ToList();
        go.Add<InventoryNetwork>().NetworkObject = true;
        return inv;
    }

    // An enemy: tagged body, agent, its own loot (it becomes a container when dead), clips; registered under Enemy/.
    static T Mob<T>(string name, string show, float hp, float speed, int[] loot, params AnimationClip[] clips) where T : Enemy
    {
        var go = Prefab(name);
        go.tag = "Enemy";
        Body(go);
        Capsule(go);
        var agent = go.Add<NavMeshAgent>();
        agent.stoppingDistance = 1.5f;
        agent.radius = 0.15f;
        // The agent moves the enemy but does not turn it, and it stops 1.5 short of its
        // destination.
        agent.updateRotation = false;
        go.Add<AudioSource>();
        // Every enemy is also a container showing its display name, with CombineWithOther turned
        // back off after Container set it on. This is why Program.Show excludes enemies from its
        // container lines.
        Container(go, show, loot, 1, 3).CombineWithOther = false;
        Anim(go, clips);
        var e = go.Add<T>();
        e.maxHealth = hp;
        e.speedMove = speed;
        e.radiusFindTarget = 14;
        e.radiusExitTarget = 25;
        // The death and hurt sounds are named from the prefab name, for example
        // "SimpleZombieDeath".
        e.death = Sound(name + "Death");
        e.hurt = Sound(name + "Hurt");
        e.rayPoint = Obj("RayPoint", go.transform, Vector3.up).transform;
        Resources.Register("Enemy/" + name, go);
        return e;
    }

    // An enemy's weapon: a child on layer 2 whose trigger (reach long, in front) hurts the player while its attack is on;
    // trigger names the animator trigger it plays.
    static GameObject Arm<T>(GameObject e, string name, float min, float max, string trigger = "", float reach = 2, float width = 1.5f, bool active = true)
        where T : EnemyParticleWeapon
    {
        // The weapon is a child one unit up. A box width by 2 by reach, centred reach/2 forward,
        // spans from the weapon to reach ahead: reach 2 gives centre 1 and a span of 0 to 2. A
        // reach of 0 adds no box.
        var go = Obj(name, e.transform, Vector3.up);
        go.layer = 2;
        if (reach > 0)
            Box(go, new Vector3(width, 2, reach), true, new Vector3(0, 0, reach / 2));
        var w = go.Add<T>();
        w.damage = new Count(min, max);
        w.trigger = trigger;
        go.SetActive(active);
        return go;
    }

    // A raider's hand or melee weapon (SimpleRaider picks one of its weapons and shows it).
    static GameObject Melee(Enemy e, string name, float min, float max, bool active = false)
    {
        // EnemyRangeWeapon meets the where T : EnemyParticleWeapon constraint, so it derives from
        // it. Melee weapons get reach 2.5, width 1.5 and the "Punch" trigger, and start inactive
        // unless asked.
        return Arm<EnemyRangeWeapon>(e.gameObject, name, min, max, "Punch", 2.5f, 1.5f, active);
    }

    // A raider's gun: fires a bullet from its point when the Shoot clip calls.
    static GameObject Gun(Enemy e, string name, float min, float max)
    {
        // A gun has no box, starts inactive, and shoots from a point 0.8 ahead.
        var go = Arm<EnemyRangeWeapon>(e.gameObject, name, min, max, "", 0, 0, false);
        var g = go.GetComponent<EnemyRangeWeapon>();
        g.bullet = bullet;
        g.pointShot = Obj("Point", go.transform, new Vector3(0, 0, 0.8f)).transform;
        return go;
    }

    static Enemy.AttackSetting Attack(Enemy e, float min, float max, params GameObject[] weapons)
    {
        // The engine keeps only serialized fields: weapons is filled again by InitWeapon on the live enemy.
        var a = new Enemy.AttackSetting(e, weapons.Take(1).ToArray(), new Count(min, max));
        a.weapons = null;
        return a;
    }

    static Enemy.ParticleSettingAttack Area(float min, float max, float dmin, float dmax, GameObject particle)
    {
        // The sound is looked up by the particle object's name.
        return new Enemy.ParticleSettingAttack { distanceAttack = new Count(min, max), particle = particle, audio = Sound(particle.name), damage = new Count(dmin, dmax) };
    }

    static BossRaider.CallFriends.Friend Wave(params Enemy[] friends)
    {
        return new BossRaider.CallFriends.Friend { friends = friends.Select(f => f.gameObject).ToArray() };
    }
}
