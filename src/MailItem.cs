/*
 * Shows one mail row with a FastItem's sprite, name and count. SetMailItem fills the row, or for
 * FastItem.none marks it free, which hides it. PickUp moves one unit into the inventory. When the
 * last unit goes, it removes the item from the mail and frees the row.
 */
using UnityEngine;
using UnityEngine.UI;

public class MailItem : MonoBehaviour {
    public FastItem fastItem;

    [SerializeField]private bool _free;

    public bool free {
        get => _free;
        set {
            // Activity is toggled only on a change, and a free row is always inactive.
            if(value != _free) {
                _free = value;
                this.gameObject.SetActive(!value);
            }
        }
    }

    public Image spriteItem;
    public Text nameItem;
    public Text countItem;

    public void SetMailItem(FastItem fastItem) {
        if(fastItem == FastItem.none) {
            this.fastItem = fastItem;
            free = true;
            return;
        }
        this.fastItem = fastItem;
        free = false;
        ItemObject item = fastItem.GetItem();
        spriteItem.sprite = item.sprite;
        nameItem.text = item.Name;
        countItem.text = "x" + fastItem.count;
    }

    public void PickUp() {
        // The inventory gets a one-count copy with another id. The mail entry changes only after
        // AddItem returns true, and a failed add just plays the alarm.
        FastItem item = fastItem.CloneWithOtherId();
        item.count = 1;
        if(Core.pis.inventory.AddItem(item,true)==true) {
            Core.sound.AudioTap();
            if (fastItem.count > 1) {
                fastItem.count--;
                countItem.text = "x" + fastItem.count;
            } else {
                Core.pis.mail.items.Remove(fastItem);
                fastItem = FastItem.none;
                free = true;
            }
        } else {
            Core.sound.AudioAlarm();
        }
    }


}
