/*
 * Drives a melee weapon. While Attack is held, it moves the player from Defolt into Attack and
 * sets the weapon-type animation parameter. Hits land through trigger contacts.
 */
using UnityEngine;

public class MeleeWeapon : Weapon {

    public override void StartWeapon(FastItem fitem, Player player) {
        base.StartWeapon(fitem, player);
    }

    public override void UpdateWeapon() {
        clickBtnAttack = JoystickManager.GetPress("Attack");
        player.AnimSetBool("Shoot", clickBtnAttack );
        if (clickBtnAttack) {
            if (player.PlayerStates == Player.States.Defolt) {
                player.PlayerStates = Player.States.Attack;
            }
            if (player.PlayerStates == Player.States.Attack) {
                Attack();
            }
        } else {
            // Releasing the button returns only the Attack state to Defolt. Other states are left
            // unchanged.
            if (player.PlayerStates == Player.States.Attack)
                player.PlayerStates = Player.States.Defolt;
        }
    }

    public override void Attack() {
        if (!onAttacked) {
            player.AnimSetInt("WeaponType", setting.type.GetInt());
        }
    }

    /// <summary>
    /// Players with typeNetwork 1 are skipped, and hits count only while onAttacked is set. Enemy
    /// damage is scaled through damageMeleeeUpAbility, then blood spawns one unit above the target
    /// and MinusStatus runs.
    /// </summary>
    public void OnTriggerEnter(Collider other) {
        if (player == null || player.typeNetwork == 1)
            return;
        if (!onAttacked)
            return;
        if (other.tag == "Enemy") {
            if (other.GetComponent<IDamage>() != null) {
                other.GetComponent<IDamage>().DamageMessage(Core.pis.damageMeleeeUpAbility.GetValue(setting.damage.GetCount()), player);
                Instantiate(player.weapon.blood, other.transform.position + Vector3.up, Quaternion.identity);
                MinusStatus();
            }
        }
    }
}
