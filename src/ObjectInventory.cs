/*
 * Makes a world container the player can open. Each frame it registers with the player and lights
 * its Outline when within minDistance; Use opens it, after a timed action on the first opening,
 * and its items can be rolled once from an attached FastItemGenerateConfig. Opening wraps the
 * container in an OtherCombineInventory for the inventory menu, and initGenerate marks that the
 * items exist so later openings skip the wait and the roll.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectInventory : BaseInventory, IUsable
{
    public bool _CombineWithOther;
    public bool CombineWithOther { get => _CombineWithOther; set => _CombineWithOther = value; }

    public Count count;

    public Outline outline;

    public bool use;

    public bool randomGenerate;

    private FastItemGenerateConfig itemConfig;

    public bool initGenerate;
    public float minDistance = 3;
    public bool visible = true;

    public override void Start()
    {
        // itemConfig is set only when the component exists; GenerateItems reads it, so
        // randomGenerate needs it.
        if (GetComponent<FastItemGenerateConfig>())
        {     
            itemConfig = GetComponent<FastItemGenerateConfig>();
        }
            
        base.Start();
        outline = GetComponent<Outline>();
    }

    public void Show(bool value)
    {
        if(outline != null)
        {
            if(value != outline.enabled)
                outline.enabled = value;
        }
    }

    public bool combine = true;
    public bool generateCoins = true;
    public Count coinsRnd = new Count(30,100);

    [ContextMenu("Generate random items")]
    public void GenerateItems()
    {
        items.Clear();

        // count.GetValue gives the number of rolls; each roll adds at most one item.
        int countItems = count.GetValue();

        for (int k = 0; k < countItems; k++)
        {
            // Range(0, sum) excludes sum and the check is value < curent, so each entry takes as many
            // roll values as its weight. An empty config gives sum 0 and value 0, and nothing is
            // added.
            int value = UnityEngine.Random.Range(0, GetSum());
            int curent = 0;

            for (int i = 0; i < itemConfig.items.Count; i++)
            {
                if (itemConfig.items[i].probability == 0 || itemConfig.items[i].maxCount == 0)
                    continue;

                // Weights are summed in the same order and with the same skips as GetSum, so the
                // roll ranges line up; with weights 20 and 60 the sum is 80, rolls 0 to 19 pick
                // the first and 20 to 79 the second.
                curent += Core.pis.probilityDropUpAbility.GetValue(itemConfig.items[i].probability);

                if (value < curent)
                {
                    AddItem(itemConfig.items[i].GetFastItem(), combine);
                    // Each pick lowers the entry's maxCount on the shared config, and at 0 the
                    // entry drops out of later sums, which GetSum recomputes every roll.
                    itemConfig.items[i].maxCount--;
                    break;
                }
            }
        }

        if(generateCoins)
        {
            // The fixed catalog entry at 61 is cloned with a count from coinsRnd and added only
            // when that count is positive.
            FastItem coin = Core.inventory.allItems[61].GetFastItem();
            coin.count = coinsRnd.GetValue();
            if (coin.count > 0)
                AddItem(coin, true);
        }

        initGenerate = true;
    }

    public int GetSum()
    {
        int sum = 0;
        foreach (FastItemGenerate item in itemConfig.items)
        {
            if (item.probability == 0 || item.maxCount == 0)
                continue;

            sum += Core.pis.probilityDropUpAbility.GetValue(item.probability);
        }
        return sum;
    }

    public void Use()
    {
        // Opens only in the default player state.
        if (Core.player.PlayerStates != Player.States.Defolt)
            return;

        if(GetComponent<InventoryNetwork>())
        {
            // A networked container is marked busy; Close in the inventory menu clears the flag.
            GetComponent<InventoryNetwork>().SetBusy(true);
        }
        
        if(!initGenerate)
            Core.player.StartUsing(ShowObjectInventory, timeWaitOpen, transform);
        else
            ShowObjectInventory();
    }

    public float timeWaitOpen = 1;

    public void ShowObjectInventory()
    {

        if (randomGenerate && !initGenerate)
            GenerateItems();

        ShowInventory();
    }

    public override void ShowInventory()
    {
        Core.sound.AudioOpen();
        GameUI.acriveInventory = true;
        Core.hud.HUD.SetActive(false);
        Core.hud.inventory.SetActive(true);

        OtherCombineInventory other = new OtherCombineInventory();
        other.AddInventory(this);

        Core.hud.inventory.GetComponent<MenuGame>().getInventory().Show(Core.pis.inventory, other);
        Core.hud.inventory.GetComponent<MenuGame>().ShowInventory();
        Core.player.SetCameraInventory(true);
    }

    public override void Update()
    {
        base.Update();

        FindPlayer();
    }
    /// <summary>
    /// Registration and highlight follow distance every frame; a hidden container not in use is
    /// dropped from the player's list and unlit.
    /// </summary>
    public void FindPlayer()
    {
        if (Core.player != null && visible)
        {
            if ((Core.player.transform.position - transform.position).magnitude <= minDistance)
            {
                Core.player.AddObjects(this.gameObject);
                Show(true);
            }
            else
            {
                Core.player.RemoveObjects(this.gameObject);
                Show(false);
            }
        }

        if (!visible && !use)
        {
            if (Core.player != null)
                Core.player.RemoveObjects(this.gameObject);
            Show(false);
        }

    }
}

/// <summary>
/// Entry of a FastItemGenerateConfig: index points into Core.inventory.allItems, probability is the
/// roll weight, and maxCount caps how often it can be picked.
/// </summary>
[System.Serializable]
public class FastItemGenerate
{
    public int index;
    [Range(0, 100)]
    public int probability;
    public int maxCount = 1;
    public FastItemGenerate() { }

    public FastItem GetFastItem()
    {
        return Core.inventory.allItems[index].GetFastItem();
    }
}
