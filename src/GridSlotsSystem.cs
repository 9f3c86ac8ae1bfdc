using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A grid of EquipItem slots made from slotPref under container; free slots are hidden and reused.
/// </summary>
public class GridSlotsSystem : MonoBehaviour
{
    public static EquipItem curentItem;

    public GameObject slotPref;
    public Transform container;
    public List<EquipItem> slots = new List<EquipItem>();

    public void SetEquipItem()
    {
        foreach (EquipItem slot in slots)
            slot.SetEquipItem(FastItem.none);
    }

    /// <summary>
    /// select false makes a slot that only shows its item (a gift pack).
    /// </summary>
    public void AddEquipItem(FastItem item, bool select = true)
    {
        EquipItem slot = slots.Find(s => s.free);
        if (slot == null)
        {
            slot = Instantiate(slotPref, container).GetComponent<EquipItem>();
            slots.Add(slot);
        }
        slot.select = select;
        slot.SetEquipItem(item);
    }
}
