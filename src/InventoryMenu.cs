/*
 * Runs the inventory screen. It fills the player's slot grid from a BaseInventory, can fill a
 * second grid from a container view, and moves items between the two through the selection held in
 * GridSlotsSystem.curentItem. Init must run first, since it clears both grids and binds inv to the
 * player's inventory; UpdateInventory and setBarWeigth do nothing while inv is null. Every
 * transfer ends in Show(inv, otherInv), which rebuilds both grids and the weight bar, and Close
 * releases the containers and leaves container mode.
 */
using TORVORO.Localization;
using UnityEngine;
using UnityEngine.UI;

public class InventoryMenu : MonoBehaviour
{
    public GridSlotsSystem slots;
    public InfoItem infoItem;
    public InfoItem infoItemOther;
    public Toggle[] types;
    public Text typesText;
    public TypeItem[] typesInv = new TypeItem[] { TypeItem.none, TypeItem.weapon, TypeItem.food, TypeItem.health, TypeItem.clothes };
    /// <summary>
    /// Index into types of the active category toggle; clickType reads it to switch off the old
    /// toggle's marker, so it must stay a valid index.
    /// </summary>
    public int curentType = 0;

    public Text weigthText;
    public Image weigthBar;

    public GameObject statusLife;
    public Text healthText;
    public Text foodText;
    public Text waterText;

    [HideInInspector] public EquipItem curentItem;

    /// <summary>
    /// The text keeps one decimal of the carried weight and truncates the maximum, so 12.34 of 30.5
    /// reads 12.3 / 30kg.
    /// </summary>
    private void setBarWeigth()
    {
        if (inv == null)
            return;
        float count = inv.Weigth();
        float max = inv.maxWeigth;
        weigthText.text = string.Format("{0:0.0}", count) + " / " + (int)max + "kg";
        // Bar fill is the carried share of the maximum; with max 30 and count 15 that is 0.5.
        weigthBar.fillAmount = 100f / max * count / 100f;
    }

    public void Awake()
    {
        // Init comes first so inv is set; otherwise UpdateInventory would stop at its null check.
        Init();
        UpdateInventory();
    }

    public void OnEnable()
    {
        UpdateInventory();
    }

    public void Init()
    {
        slots.SetEquipItem();
        otherSlots.SetEquipItem();

        inv = Core.pis.inventory;
    }

    public BaseInventory inv;
    /// <summary>
    /// Rebuilds the player grid for one category and brings back the status panel; TypeItem.none
    /// shows every item.
    /// </summary>
    public void Show(BaseInventory inv, TypeItem type = TypeItem.none)
    {
        this.inv = inv;

        slots.SetEquipItem();
        foreach (FastItem item in inv.items)
        {
            // An item whose type differs from the filter is kept only under the health filter when
            // its catalog entry has addHealth above zero, or under none; with the health filter a
            // food item with addHealth 10 is shown and one with 0 is skipped.
            if ((int)type != item.type)
            {
                if(type == TypeItem.health)
                {
                    if (Core.inventory.allItems[item.index].addHealth <= 0)
                        continue;
                }
                else if(type == TypeItem.none)
                {

                }
                else
                    continue;
            }
            // Items currently equipped on the player are left out of the grid.
            if (!Core.pis.inventory.EquipmentItem(item))
                slots.AddEquipItem(item);
        }
        setBarWeigth();
        if (!statusLife.activeSelf)
            statusLife.SetActive(true);
    }

    [Header("Other inventory")]
    public GameObject otherInventory;
    public OtherCombineInventory otherInv;
    public Text nameOther;
    public GridSlotsSystem otherSlots;
    public bool otherI;
    /// <summary>
    /// Container mode fills the other grid with every container item, fills the player grid
    /// unfiltered, then hides the status panel.
    /// </summary>
    public void Show(BaseInventory inv, OtherCombineInventory otherInv)
    {
        otherI = true;
        otherInventory.SetActive(otherI);
        this.otherInv = otherInv;
        otherSlots.SetEquipItem();
        foreach (FastItem item in otherInv.items())
        {
            otherSlots.AddEquipItem(item);
        }

        this.inv = inv;
        slots.SetEquipItem();
        foreach (FastItem item in inv.items)
        {
            if (!Core.pis.inventory.EquipmentItem(item))
                slots.AddEquipItem(item);
        }
        setBarWeigth();
        nameOther.text = otherInv.nameShow;
        if (statusLife.activeSelf)
            statusLife.SetActive(false);
    }
       
    /// <summary>
    /// Applies the category filter, then in container mode rebuilds both grids, so the player grid
    /// ends up unfiltered while a container is open.
    /// </summary>
    public void UpdateInventory()
    {
        if (inv == null)
            return;
        clickType(curentType);
        if (otherInv != null)
            Show(inv, otherInv);
    }

    public void OtherTake()
    {
        // Acts only on a selected, non-empty slot whose item belongs to one of the open
        // containers.
        if (GridSlotsSystem.curentItem != null && !GridSlotsSystem.curentItem.free && otherInv.Contains(GridSlotsSystem.curentItem.item))
        {
            FastItem item = GridSlotsSystem.curentItem.item;
            GridSlotsSystem.curentItem = null;
            // Coins and defibrillators go straight into their counters instead of taking
            // backpack space, so they never fail on a full inventory.
            if (item.type == (int)TypeItem.coin)
            {
                Core.pis.coins += item.count;
                otherInv.DeleteItem(item);
            }
            else if (item.type == (int)TypeItem.defibrillator)
            {
                Core.pis.defibrillator += item.count;
                otherInv.DeleteItem(item);
            }
            else if (inv.AddItem(item))
            {
                otherInv.DeleteItem(item);
                // countItems grows only for items moved into the backpack, not for coins or
                // defibrillators.
                Core.pis.countItems++;
            }
            else
            {
                Core.sound.AudioAlarm();
                Core.hud.inventory.GetComponent<MenuGame>().SetDialogeMessage(true, "Инвентарь заполнен");
            }

            Show(inv, otherInv);
        }
        infoItemOther.Close();
        GridSlotsSystem.curentItem = null;
    }

    public void OtherTakeAll()
    {
        // otherInv.items() returns a fresh list, so deleting from the containers inside the loop
        // leaves this enumeration intact; every item that does not fit raises its own alarm and
        // message.
        foreach (FastItem item in otherInv.items())
        {
            if (item.type == (int)TypeItem.coin)
            {
                Core.pis.coins += item.count;
                otherInv.DeleteItem(item);
            }
            else if (item.type == (int)TypeItem.defibrillator)
            {
                Core.pis.defibrillator += item.count;
                otherInv.DeleteItem(item);
            }
            else if (inv.AddItem(item))
            {
                otherInv.DeleteItem(item);
                Core.pis.countItems++;
            }
            else
            {
                Core.sound.AudioAlarm();
                Core.hud.inventory.GetComponent<MenuGame>().SetDialogeMessage(true, "Инвентарь заполнен");
            }
        }
        infoItemOther.Close();

        Show(inv, otherInv);
    }

    public void OtherPut()
    {
        if (otherInv == null)
            return;

        if (GridSlotsSystem.curentItem != null && !GridSlotsSystem.curentItem.free && inv.items.Contains(GridSlotsSystem.curentItem.item))
        {
            FastItem item = GridSlotsSystem.curentItem.item;
            // Refuses to put away worn clothes of TypeClothes.clothes while the player's carried
            // weight is above _defoltWeight; inv is taken to be a PlayerInventory.
            if (!((inv as PlayerInventory).ContainerEquipment(item) && (item.type == (int)TypeItem.clothes && item.GetItem().typeClothes == TypeClothes.clothes) && Core.pis.inventory.Weigth() > Core.pis.inventory._defoltWeight))
            {
                if (otherInv.AddItem(item))
                {
                    // The item leaves both the bag list and the equipment, and the grids are
                    // rebuilt, only after a container accepted it.
                    inv.DeleteItem(item);
                    (inv as PlayerInventory).DeleteEquipment(item);

                    Show(inv, otherInv);
                }
            }                    
        }
        infoItemOther.Close();
        GridSlotsSystem.curentItem = null;
    }

    public void DoubleClickEquipItem(FastItem item)
    {
        // Routes a double click by which side holds the item: from the player's bag it is put
        // away, from a container it is taken.
        if (inv.items.Contains(item))
        {
            OtherPut();
        }
        else if (otherInv.Contains(item))
        {
            OtherTake();
        }
    }

    /// <summary>
    /// Casts the toggle index straight to TypeItem for Show, moves the selected marker (each
    /// toggle's first child) and sets the localized caption; curentType is updated last so the old
    /// marker can still be turned off.
    /// </summary>
    public void clickType(int type)
    {
        Show(inv, (TypeItem)type);
        types[curentType].transform.GetChild(0).gameObject.SetActive(false);
        types[type].transform.GetChild(0).gameObject.SetActive(true);
        switch (type)
        {
            case 0:
                typesText.text = LocalizationManager.Localize("Inventory.All");
                break;
            case 1:
                typesText.text = LocalizationManager.Localize("Inventory.Weapon");
                break;
            case 2:
                typesText.text = LocalizationManager.Localize("Inventory.Food");
                break;
            case 3:
                typesText.text = LocalizationManager.Localize("Inventory.Health");
                break;
            case 4:
                typesText.text = LocalizationManager.Localize("Inventory.Equipment");
                break;
        }
        curentType = type;
    }

    public void Close()
    {
        // Only container mode has containers to release and a second panel and info box to close.
        if(otherI)
        {
            // The containers shown are free again for the next use.
            foreach (ObjectInventory container in otherInv.inventories)
                if (container.GetComponent<InventoryNetwork>()) container.GetComponent<InventoryNetwork>().SetBusy(false);
            otherI = false;
            otherInv = null;
            otherInventory.SetActive(otherI);
            infoItemOther.Close();
        }
        infoItem.Close();

        if (!statusLife.activeSelf)
            statusLife.SetActive(true);
    }

    public void Update()
    {
        // Weight is redrawn every frame; health, food and water only while the status panel shows,
        // truncated to whole numbers.
        setBarWeigth();

        if(statusLife.activeSelf)
        {
            healthText.text = ((int)Core.pis.health).ToString();
            foodText.text = ((int)Core.pis.food.Value).ToString();
            waterText.text = ((int)Core.pis.water.Value).ToString();
        }
    }

    public void ShowInformation(FastItem item)
    {
        // In container mode the info box gets no inventory, otherwise it gets the bound inv.
        if (otherI)
            infoItemOther.setInfoItem(item, null);
        else
            infoItem.setInfoItem(item, inv);
        
    }

    public void Tap()
    {
        Core.sound.AudioTap();
    }
}
