/*
 * Ranged weapon that holds the player in the attack state while Attack is pressed. Shoot plays the
 * muzzle particle and sound and fires curentBullet bullets from pointShot. Each bullet is aimed by
 * Vector.Rotate with a random value in ±scatter and gets damage passed through the ranged-damage
 * ability. The local player's weapon then wears down.
 */
using UnityEngine;

public class RangedWeapons : Weapon {

    public Transform pointShot;

    public override void StartWeapon (FastItem fitem, Player player)
    {
        base.StartWeapon (fitem, player);
        col.isTrigger = true;
    }
    
    public override void UpdateWeapon()
    {
        clickBtnAttack = JoystickManager.GetPress("Attack");
        player.AnimSetBool("Shoot", clickBtnAttack);
        // On press Defolt moves to Attack, and on release Attack returns to Defolt; other states
        // are left alone.
        if (clickBtnAttack)
        {
            if (player.PlayerStates == Player.States.Defolt)
                player.PlayerStates = Player.States.Attack;
            if (player.PlayerStates == Player.States.Attack)
                Attack();
        }
        else if (player.PlayerStates == Player.States.Attack)
            player.PlayerStates = Player.States.Defolt;
    }

    public override void Attack()
    {
        
    }

    public override void Shoot () {

        Instantiate(setting.particle, pointShot.position, Quaternion.identity);
        AudioAttack();

        for (int i = 0; i < setting.curentBullet; i++)
        {
            var bullet = Instantiate(setting.bullet, pointShot.position, Quaternion.identity).GetComponent<Bullet>();
            var direction = Vector.Rotate(transform.forward, Random.Range(-setting.scatter, setting.scatter));
            bullet.ActiveBullet(direction * setting.speedBullet, Core.pis.damageRandeUpAbility.GetValue(setting.damage.GetCount()), player);
        }

        if (player.typeNetwork == 0)
            MinusStatus();
    }
}
