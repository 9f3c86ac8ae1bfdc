using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The selected item's panel. Given the backpack it offers Use and Drop (buttons wired to Use()
/// and Drop(), inside the actions object).
/// </summary>
public class InfoItem : MonoBehaviour
{
    public Image sprite;
    public Text nameItem;
    public Text info;
    public GridInfoItem grid;
    public GameObject actions;
    public Sprite weigthSprite;
    public Sprite statusSprite;

    private FastItem item;
    private BaseInventory inv;

    public void setInfoItem(FastItem item, BaseInventory inv)
    {
        this.item = item;
        this.inv = inv;
        gameObject.SetActive(true);
        ItemObject io = item.GetItem();
        sprite.sprite = io.sprite;
        nameItem.text = item.count > 1 ? io.Name + " x" + item.count : io.Name;
        info.text = io.getInfo();

        List<SimpleDescription> rows = new List<SimpleDescription>();
        rows.Add(new SimpleDescription(weigthSprite, string.Format("{0:0.0} kg", io.weigth * item.count)));
        if (io.type == TypeItem.weapon || io.type == TypeItem.clothes)
            rows.Add(new SimpleDescription(statusSprite, (int)item.status + "%"));
        grid.SetInfoItem(rows);
        actions.SetActive(inv != null);
    }

    public void Use()
    {
        Core.pis.inventory.UseItem(item, true);
        Close();
    }

    /// <summary>
    /// The whole stack goes to the floor in front of the player.
    /// </summary>
    public void Drop()
    {
        Transform player = Core.player.transform;
        InventoryScript.Instantiate(item, player.position + player.forward * 1.5f, Quaternion.identity);
        Core.pis.inventory.DeleteEquipment(item);
        inv.DeleteItem(item);
        Close();
        Core.hud.inventory.GetComponent<MenuGame>().getInventory().UpdateInventory();
    }

    public void Close()
    {
        item = null;
        gameObject.SetActive(false);
    }
}
