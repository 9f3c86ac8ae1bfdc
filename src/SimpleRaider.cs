/*
 * A base raider that arms itself with one randomly chosen weapon on the first Start or OnEnable.
 * Each Think then steers toward the target and starts the default weapon's attack when it is in
 * range. Subclasses reuse Attack and override Think.
 */
using UnityEngine;

public class SimpleRaider : Enemy
{
    public GameObject[] weapons = new GameObject[0];
    /// <summary>
    /// Guards InitWeapon so the choice happens once, though both Start and OnEnable call it.
    /// </summary>
    bool initWeapon = false;
    public override void Start()
    {
        InitWeapon();
        base.Start();
    }
    public override void OnEnable()
    {
        InitWeapon();
        base.OnEnable();
    }
    public void InitWeapon()
    {
        if (initWeapon) return;
        initWeapon = true;
        // Random.Range with int bounds excludes the max; with three weapons, select is 0, 1 or 2.
        int select = Random.Range(0, weapons.Length);
        // The chosen object becomes slot 0 of the default weapon.
        defoltWeapon.weaponsGO[0] = weapons[select];
        weapons[select].SetActive(true);
    }
    public override void Think()
    {
        agent.SetDestination(target.position);
        float magnitude = (transform.position - target.position).magnitude;
        if (defoltWeapon.MayAttack(magnitude))
        {
            Attack();
        }
        else
        {
            AnimSetFloat("Direction", 1);
            FolowingTarget(true);
        }
    }
    public void Attack()
    {
        AnimSetFloat("Direction", 0);
        FolowingTarget(false);
        defoltWeapon.StartAnimation();
    }

    public override void Dead()
    {
        // Resets movement and shooting animation and ends the attack before the base death
        // handling.
        AnimSetFloat("Direction", 1);
        AnimSetBool("Shoot",false);
        defoltWeapon.EndAnimationAttack();
        base.Dead();
    }
}
