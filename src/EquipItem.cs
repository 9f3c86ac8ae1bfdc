using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One slot of a grid. Its Button selects it and shows the item; a second click soon after moves
/// the item between the backpack and the open container.
/// </summary>
public class EquipItem : MonoBehaviour
{
    public FastItem item = FastItem.none;
    public bool free = true;
    public bool select = true;
    public Image icon;
    public Text text;

    public float doubleClickTime = 0.4f;
    private float lastClick = -1f;

    public void Awake()
    {
        GetComponent<Button>().onClick.AddListener(Click);
    }

    public void SetEquipItem(FastItem item)
    {
        this.item = item;
        lastClick = -1f;
        free = item.Equals(FastItem.none);
        gameObject.SetActive(!free);
        if (free)
            return;
        ItemObject io = item.GetItem();
        icon.sprite = io.sprite;
        text.text = item.count > 1 ? io.Name + " x" + item.count : io.Name;
    }

    public void Click()
    {
        if (free || !select)
            return;
        InventoryMenu menu = Core.hud.inventory.GetComponent<MenuGame>().getInventory();
        if (GridSlotsSystem.curentItem == this && Time.time - lastClick <= doubleClickTime)
        {
            lastClick = -1f;
            menu.DoubleClickEquipItem(item);
            return;
        }
        GridSlotsSystem.curentItem = this;
        lastClick = Time.time;
        menu.ShowInformation(item);
    }
}
