/*
 * Catalogue entry that adds a localized name, a random status between 30 and 100, and armor raised
 * by the player's armor-ability percent.
 */
using UnityEngine;

/// <summary>
/// One entry of the item catalogue (InventoryScript.allItems, index = id).
/// </summary>
[System.Serializable]
public class ItemObject : ItemScriptableObject
{
    public float strengthFactor = 1f;

    public string Name
    {
        get { return TORVORO.Localization.LocalizationManager.Localize(name); }
    }

    public float GetRandomStatus()
    {
        return Random.Range(30f, 100f);
    }

    public float getArmor()
    {
        return armor + armor / 100 * Core.pis.armorUpAbility.GetProcent();
    }

    public new FastItem GetFastItem()
    {
        return new FastItem(this);
    }
}
