/*
 * Usable object that hands out random loot after a rewarded ad. A Player with typeNetwork 0
 * entering the trigger registers it with Core.player and lights its outline. Use starts the ad
 * through RevardedVideo, and GetGift draws items from the FastItemGenerateConfig weights and
 * passes them to the gifts menu.
 */
using System.Collections.Generic;
using UnityEngine;
public class WatchTV : MonoBehaviour, IUsable
{
    /// <summary>
    /// GetInt excludes max, so the default draws 1 or 2 picks.
    /// </summary>
    public Count count = new Count(1, 3);

    private FastItemGenerateConfig itemConfig;

    private Outline outline;

    private RevardedVideo revardedVideo;

    public bool CombineWithOther { get;set; }

    public void Start()
    {
        itemConfig = GetComponent<FastItemGenerateConfig>();
        outline = GetComponent<Outline>();
        revardedVideo = GetComponent<RevardedVideo>();
       
        Show(false);
    }

    public List<FastItem> GetItems()
    {
        List<FastItem> fastItems = new List<FastItem>();
        int count = this.count.GetInt();
        for (int j = 0; j < count; j++)
        {
            // The sum is recomputed for each pick because maxCount falls as entries are chosen; if
            // every weight is 0, the roll is 0 and nothing is added.
            var roll = Random.Range(0, GetSum());
            int sum = 0;
            for (int i = 0; i < itemConfig.items.Count; i++)
            {
                // Entries with zero weight or none left are skipped, matching GetSum so that roll
                // and sum cover the same entries.
                if (itemConfig.items[i].probability == 0 || itemConfig.items[i].maxCount == 0)
                    continue;

                // Weights are scaled by the drop ability. Example: weights 10 and 30 give a sum of
                // 40 and a roll of 0..39; rolls 0..9 pick the first entry.
                int probability = Core.pis.probilityDropUpAbility.GetValue(itemConfig.items[i].probability);
                sum += probability;

                if (roll < sum)
                {
                    FastItem fastItem = itemConfig.items[i].GetFastItem();
                    //Ищем такие же в списке фастов 

                    bool has = false;
                    bool combine = fastItem.GetItem().combine;
                    // A combinable item merges into an earlier entry with the same index by
                    // raising its count; any other item becomes a new entry.
                    foreach (var fItem in fastItems)
                    {
                        if (fItem.index == fastItem.index && combine == true)
                        {
                            fItem.count += 1;
                            has = true;
                            break;
                        }
                    }
                    if (has == false)
                    {
                        fastItems.Add(fastItem);
                    }
                    // Each pick uses up one of the entry's maxCount, and at 0 the entry drops out
                    // of later draws; the decrement is on the shared config, so it carries over to
                    // later GetItems calls.
                    itemConfig.items[i].maxCount -= 1;
                    break;
                }
            }
        }
        return fastItems;
    }

    public int GetSum()
    {
        int sum = 0;
        foreach (var item in itemConfig.items)
        {
            if (item.probability == 0 || item.maxCount == 0)
                continue;

            int probability = Core.pis.probilityDropUpAbility.GetValue(item.probability);
            sum += probability;
        }
        return sum;
    }

    public void Show(bool value)
    {
        // The null check covers a missing Outline component, and enabled is only written when it
        // changes.
        if (outline != null && value != outline.enabled)
        {
            outline.enabled = value;
        }
    }

    public void Use()
    {
        revardedVideo.ClickRevardVideo();
    }

    public void GetGift()
    {
        List<FastItem> items = GetItems();
        Core.hud.GetGiftsMenu.AddItems(items);
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
            if (other.GetComponent<Player>().typeNetwork == 0)
            {
                Core.player.AddObjects(this.gameObject);
                Show(true);
            }
    }
    public void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
            if (other.GetComponent<Player>().typeNetwork == 0)
            {
                Core.player.RemoveObjects(this.gameObject);
                Show(false);
            }
    }
}
