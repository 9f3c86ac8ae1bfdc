using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The backpack and what is worn: equipment slot 0 the clothes that set the weight, 1 the weapon,
/// from 2 the armour pieces (slot = TypeClothes + 1). Worn items stay in items too.
/// </summary>
public class PlayerInventory : BaseInventory
{
    public int equipmentLength = 7;
    public FastItem[] equipment = new FastItem[] { FastItem.none, FastItem.none, FastItem.none, FastItem.none, FastItem.none, FastItem.none, FastItem.none };
    public float _defoltWeight = 20;

    public bool EquipmentItem(FastItem item)
    {
        return ContainerEquipment(item);
    }

    public bool ContainerEquipment(FastItem item)
    {
        foreach (FastItem e in equipment)
        {
            if (item.Equals(e))
                return true;
        }
        return false;
    }

    public void DeleteEquipment(FastItem item)
    {
        for (int i = 0; i < equipment.Length; i++)
        {
            if (item.Equals(equipment[i]))
            {
                equipment[i] = FastItem.none;
                UpdateEquipment();
            }
        }
    }

    static int Slot(TypeClothes type)
    {
        return type == TypeClothes.clothes ? 0 : (int)type + 1;
    }

    /// <summary>
    /// Worn items are pointed at their instances in items (a loaded save holds copies), then handed
    /// to the player.
    /// </summary>
    public void UpdateEquipment()
    {
        for (int i = 0; i < equipment.Length; i++)
        {
            int index = items.IndexOf(equipment[i]);
            if (index >= 0)
            {
                equipment[i] = items[index];
            }
        }
        if (Core.player == null)
            return;
        Core.player.ChangeWeapon(equipment[1]);
        for (int t = 0; t <= (int)TypeClothes.boots; t++)
        {
            Core.player.ChangeClothes(t, equipment[Slot((TypeClothes)t)]);
        }
    }

    /// <summary>
    /// Food and medicine are consumed one at a time; weapons and clothes are put on in their slot.
    /// updateMenu refreshes the open backpack.
    /// </summary>
    public void UseItem(FastItem item, bool updateMenu)
    {
        ItemObject io = item.GetItem();
        if (io.type == TypeItem.food || io.type == TypeItem.health)
        {
            Core.pis.AddReading(item);
            if (item.count > 1)
            {
                item.count--;
            }
            else
            {
                DeleteItem(item);
            }
        }
        else if (io.type == TypeItem.weapon || io.type == TypeItem.clothes)
        {
            if (io.type == TypeItem.weapon)
            {
                equipment[1] = item;
            }
            else
            {
                equipment[Slot(io.typeClothes)] = item;
            }
            UpdateEquipment();
        }

        if (updateMenu)
        {
            Core.sound.AudioTap();
            Core.hud.inventory.GetComponent<MenuGame>().getInventory().UpdateInventory();
        }
    }

    public void Reset()
    {
        items = new List<FastItem>();
        maxWeigth = _defoltWeight;
    }

    public float[] Damage()
    {
        if (equipment[1].Equals(FastItem.none))
            return new float[2];
        var damage = equipment[1].GetItem().settingWeapon.damage;
        return new float[] { damage.min, damage.max };
    }

    public float Armor()
    {
        float sum = 0;
        for (int i = 2; i < equipment.Length; i++)
        {
            if (!equipment[i].Equals(FastItem.none))
            {
                sum += equipment[i].GetItem().getArmor();
            }
        }
        return sum;
    }

    public override void ShowInventory()
    {
        MenuGame menu = Core.hud.inventory.GetComponent<MenuGame>();
        InventoryMenu inventoryMenu = menu.getInventory();
        inventoryMenu.inv = this;
        inventoryMenu.clickType(inventoryMenu.curentType);
        menu.ShowInventory();
    }
}
