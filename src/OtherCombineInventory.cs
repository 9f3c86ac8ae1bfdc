/*
 * Presents a list of ObjectInventory containers as one: items are listed in container order, an
 * added item goes to the first container that accepts it, and a deletion stops at the first
 * container that removes it. Use waits for the summed open times unless every container has
 * already generated its items.
 */
using System.Collections.Generic;
using UnityEngine;

public class OtherCombineInventory : IUsable
{
    public bool initGenerate;

    public List<ObjectInventory> inventories = new List<ObjectInventory>();

    public bool _CombineWithOther = true;
    public bool CombineWithOther { 
        get => _CombineWithOther; 
        set => _CombineWithOther = value; 
    }

    public float timeWaitOpen
    {
        get
        {
            // Two containers with 1 and 1.5 seconds give a 2.5 second wait.
            float sum = 0;
            foreach (ObjectInventory inv in inventories)
            {
                sum += inv.timeWaitOpen;
            }
            return sum;
        }
    }

    public void AddInventory(ObjectInventory inv)
    {
        // No duplicate check; adding a container twice lists its items twice.
        inventories.Add(inv);
    }

    public void RemoveInventory(ObjectInventory inv)
    {
        if (inventories.Contains(inv))
            inventories.Remove(inv);
    }

    public void Clear()
    {
        inventories.Clear();
    }

    public List<FastItem> items()
    {
        // A new list each call, so callers can delete from the containers while iterating it.
        List<FastItem> all = new List<FastItem>();
        foreach (ObjectInventory inv in inventories)
        {
            foreach (FastItem item in inv.items)
            {
                all.Add(item);
            }
        }
        return all;
    }

    public string nameShow
    {
        get
        {
            // A name shows only for a single container.
            if(inventories.Count == 1)
                return inventories[0].nameShow;
            return string.Empty;
        }
    }

    public bool Contains(FastItem item)
    {
        foreach (ObjectInventory inv in inventories)
        {
            if (inv.items.Contains(item))
                return true;
        }
        return false;
    }

    public bool AddItem(FastItem item)
    {
        foreach (ObjectInventory inv in inventories)
        {
            // Returns false when no container accepts the item or the list is empty.
            if (inv.AddItem(item))
                return true;
        }
        return false;
    }

    public void DeleteItem(FastItem item)
    {
        foreach (ObjectInventory inv in inventories)
        {
            if(inv.DeleteItem(item))
                return;
        }
    }

    public void Show(bool value)
    {
        foreach (ObjectInventory inv in inventories)
        {
            inv.Show(value);
        }
    }

    public void Use()
    {
        if (Core.player.PlayerStates != Player.States.Defolt)
            return;

        // Starts true and is cleared by any container not yet generated, so an empty list opens at
        // once.
        initGenerate = true;
        foreach (ObjectInventory inv in inventories)
        {
            if (!inv.initGenerate)
                initGenerate = false;
        }

        if (!initGenerate)
            Core.player.StartUsing(ShowObjectInventory, timeWaitOpen, Core.player.transform);
        else
            ShowObjectInventory();
    }

    public void ShowObjectInventory()
    {
        if (!initGenerate)
        {
            foreach (ObjectInventory inv in inventories)
            {
                if (inv.randomGenerate && !inv.initGenerate)
                    inv.GenerateItems();
            }
        }

        ShowInventory();
    }

    public void ShowInventory()
    {
        Core.sound.AudioOpen();
        GameUI.acriveInventory = true;
        Core.hud.HUD.SetActive(false);
        Core.hud.inventory.SetActive(true);

        // Passes itself so the menu's transfers go through this combined view.
        Core.hud.inventory.GetComponent<MenuGame>().getInventory().Show(Core.pis.inventory, this);
        Core.hud.inventory.GetComponent<MenuGame>().ShowInventory();
        Core.player.SetCameraInventory(true);
    }
}
