/*
 * Owns the player's current weapon. With a weapon equipped, every call goes to weaponObj; with
 * none, the two hand weapons act together as bare-hand attacks. setChoose swaps weapons by
 * destroying the old instance, resetting the Shoot and WeaponType animator values and
 * instantiating the item's prefab under point. Update drives weapons only for the local player,
 * and only in the Attack or Defolt state.
 */
using UnityEngine;

public class WeaponManager : MonoBehaviour {
    public Weapon weaponObj;

    public Transform point;

    public ParticleSystem blood;
    public ParticleSystem other;

    public Transform aimpivot;

    public LayerMask damageMask;

    Player player;
    public Weapon[] hand = new Weapon[2];

    /// <summary>
    /// With no weapon, reads come from the first hand and writes go to every hand.
    /// </summary>
    public bool onAttacked
    {
        get
        {
            if (weaponObj == null)
                return hand[0].onAttacked;
            return weaponObj.onAttacked;
        }
        set
        {
            if (weaponObj == null)
            {
                for (int i = 0; i < hand.Length; i++)
                {
                    hand[i].onAttacked = value;
                }
            }
            else
                weaponObj.onAttacked = value;
        }
    }

    void Awake()
    {
        player = GetComponent<Player>();
    }

    void Start()
    {
        // Hands receive FastItem.none, which gives them only their owner and audio source.
        for (int i = 0; i < hand.Length; i++)
        {
            hand[i].StartWeapon(FastItem.none, player);
        }
    }

    public void setChoose(FastItem fitem)
    {
        // FastItem.none unequips. Destroy takes effect at the end of the frame, so the old weapon
        // still exists briefly while the new one is created.
        if (fitem.Equals(FastItem.none))
        {
            if (weaponObj != null)
            {
                Destroy(weaponObj.gameObject);
            }
            onAttacked = false;
            player.AnimSetBool("Shoot", false);
            player.AnimSetInt("WeaponType",0);
        }
        else
        {
            if (weaponObj != null)
            {
                Destroy(weaponObj.gameObject);
                onAttacked = false;
                player.AnimSetBool("Shoot", false);
                player.AnimSetInt("WeaponType", 0);
            }
            ItemObject item = fitem.GetItem();
            weaponObj = Instantiate(Core.inventory.GetPrefab(item.name), point).GetComponent<Weapon>();
            weaponObj.StartWeapon(fitem, player);
        }
    }
    void Update()
    {
        if (player.typeNetwork == 1)
            return;
        if (player.PlayerStates == Player.States.Attack || player.PlayerStates == Player.States.Defolt)
        {
            if (weaponObj == null)
                for (int i = 0; i < hand.Length; i++)
                {
                    hand[i].UpdateWeapon();
                }
            else
                weaponObj.UpdateWeapon();
        }
    }
    /// <summary>
    /// Only an equipped weapon can shoot; hand weapons get no Shoot call.
    /// </summary>
    public void Shoot()
    {
        if (weaponObj != null)
            weaponObj.Shoot();
    }
    public void EndAnimationAttack()
    {
        if (weaponObj != null)
            weaponObj.EndAnimationAttack();
        else
            for (int i = 0; i < hand.Length; i++)
            {
                hand[i].EndAnimationAttack();
            }
    }
    public void StartAnimationAttack()
    {
        if (weaponObj != null)
            weaponObj.StartAnimationAttack();
        else
            for (int i = 0; i < hand.Length; i++)
            {
                hand[i].StartAnimationAttack();
            }

    }
}
