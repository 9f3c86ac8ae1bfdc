/*
 * Base for held weapons. WeaponManager calls StartWeapon with the item and owner, calls
 * UpdateWeapon each frame and forwards StartAnimationAttack, EndAnimationAttack and Shoot.
 * StartWeapon copies the item's weapon setting, sets animator values, makes the body a kinematic
 * trigger and seats it at the saved local pose. MinusStatus wears the item and removes it once its
 * status reaches zero.
 */
using UnityEngine;

[RequireComponent(typeof(ContainerItem))]
[RequireComponent(typeof(Outline))]
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(AudioSource))]
public class Weapon : MonoBehaviour {
    public Vector3 pos;
    public Quaternion rot;

    public WeaponSetting setting;

    ContainerItem containerItem;
    /// <summary>
    /// The ContainerItem is looked up on first use, so item works before StartWeapon.
    /// </summary>
    public FastItem item
    {
        get
        {
            if (containerItem == null)
                containerItem = GetComponent<ContainerItem>();
            return containerItem.item;
        }
        set
        {
            if (containerItem == null)
                containerItem = GetComponent<ContainerItem>();
            containerItem.item = value;
        }
    }

    protected bool clickBtnAttack;
    protected Player player;

    public bool onAttacked = false;

    protected AudioSource audioSource;
    protected Rigidbody rd;
    protected Collider col;

    /// <summary>
    /// Editor context-menu commands that store and reapply the local pose; StartWeapon calls
    /// LoadTransform to seat the weapon in its parent.
    /// </summary>
    [ContextMenu("Save Transform")]
    public void SaveTransform()
    {
        pos = transform.localPosition;
        rot = transform.localRotation;
    }
    [ContextMenu("Load Transform")]
    public void LoadTransform()
    {
        transform.localPosition = pos;
        transform.localRotation = rot;
    }

    public virtual void StartWeapon(FastItem fitem, Player player)
    {
        this.player = player;
        audioSource = GetComponent<AudioSource>();

        // FastItem.none sets only the owner and audio source, which is how WeaponManager prepares
        // its hands; setting, col and rd stay as they were.
        if (fitem == FastItem.none)
            return;

        item = fitem;
        // The setting is cloned, so it is a new object for this weapon rather than the item's own
        // instance.
        setting = fitem.GetItem().settingWeapon.Clone();
        player.AnimSetInt("WeaponType", setting.type.GetInt());
        player.AnimSetFloat("SpeedAttack", setting.animSpeed);
        col = GetComponent<BoxCollider>();
        col.isTrigger = true;
        rd = GetComponent<Rigidbody>();
        rd.isKinematic = true;
        rd.useGravity = false;
        LoadTransform();
        transform.localScale = new Vector3(2.540002f, 2.540002f, 2.540002f);
    }
    public virtual void UpdateWeapon()
    {

    }
    public virtual void Attack()
    {

    }
    public virtual void Shoot()
    {

    }

    /// <summary>
    /// Remote copies (typeNetwork 1) take no wear. Wear is statusMinus passed through the wear
    /// ability. At zero or below the item leaves equipment and inventory with a message and a
    /// sound, unless it has no item definition.
    /// </summary>
    public void MinusStatus()
    {
        if (player.typeNetwork == 1)
            return;
        var wear = Core.pis.weaponDawnAbility.GetValue(setting.statusMinus);
        item.status = item.status - wear;
        if (item.status <= 0f)
        {
            ItemObject currentItem = item.GetItem();
            if (currentItem == null)
                return;
            if (GameUI.messageBox != null)
                GameUI.messageBox.Show(TORVORO.Localization.LocalizationManager.Localize("Hud.WeaponBreak", currentItem.Name), currentItem.sprite);
            Core.pis.inventory.DeleteEquipment(item);
            Core.pis.inventory.DeleteItem(item);
            Core.sound.AudioBreak();
        }
    }

    public void EndAnimationAttack()
    {
        onAttacked = false;
        // The weapon's collider is on only between StartAnimationAttack and EndAnimationAttack,
        // which limits hits to the attack window.
        GetComponent<Collider>().enabled = onAttacked;
        if (col != null)
            col.enabled = false;
    }
    public void StartAnimationAttack()
    {
        onAttacked = true;
        GetComponent<Collider>().enabled = onAttacked;
        if (col != null)
            col.enabled = true;
        AudioAttack();
    }

    protected void AudioAttack()
    {
        Core.sound.SetOneShotPlay(audioSource, setting.shotAudio);
    }


}
