/*
 * Holds the item catalog, builds a name-to-prefab lookup on Start, picks catalog entries by
 * probability bands, and spawns dropped items either locally or through PhotonNetwork when in a
 * room.
 */
using UnityEngine;

using System.Collections.Generic;
using System;
using UnityEngine.Audio;

public class InventoryScript : MonoBehaviour
{
    public ItemObject[] allItems = new ItemObject[0];
    private Dictionary<string, GameObject> itemsByName = new Dictionary<string, GameObject>();

    /// <summary>
    /// Dictionary.Add throws on a repeated name, so catalog names must be unique and this must run
    /// only once.
    /// </summary>
    public void GenerateDictionary()
    {
        foreach (ItemObject item in allItems)
        {
            itemsByName.Add(item.name, item.prefab);
        }
    }

    // Use this for initialization
    public void Start()
    {
        // Strips the (Clone) suffix Unity appends to instantiated objects.
        name = name.Replace("(Clone)", string.Empty);
        GenerateDictionary();
    }

    public GameObject GetPrefab(string name)
    {
        return GameManager.GetPrefab(itemsByName,name);
    }

    public GameObject GetRandomPrefab()
    {
        // One roll of 0 to 99 and one random entry; the entry's prefab is returned only when its
        // probability is at or below the roll, so probability 30 with roll 50 returns it and with
        // roll 20 returns null.
        int value = UnityEngine.Random.Range(0, 100);
        int indexItem = UnityEngine.Random.Range(0, allItems.Length);
        if (allItems[indexItem].probability <= value)
        {
            return allItems[indexItem].prefab;
        }
     
        return null;
    }

    public List<string> GetPrefabsProbability(BaseInventory.Count probability)
    {
        List<string> items = new List<string>();
        foreach (ItemObject item in allItems)
        {
            // Both band ends are inclusive here, while the FastItem overload below excludes the
            // minimum.
            if (item.probability <= probability.max && item.probability >= probability.min)
            {
                items.Add(item.name);
            }
        }

        return items;
    }

    public List<FastItem> GetFastItemsProbability(BaseInventory.Count probability)
    {
        List<FastItem> items = new List<FastItem>();
        foreach (ItemObject item in allItems)
        {
            if (item.probability <= probability.max && item.probability > probability.min)
            {
                items.Add(item.GetFastItem());
            }
        }
        return items;
    }

    public List<FastItem> GetFastItemsProbability(BaseInventory.Count probability, TypeItem[] typeItem)
    {
        List<FastItem> items = new List<FastItem>();

        List<TypeItem> types = new List<TypeItem>(typeItem);
        foreach (ItemObject item in allItems)
        {
            // Only the minimum is checked against the probability as adjusted by
            // probilityDropUpAbility; the maximum and the type filter use the raw entry.
            int prob = Core.pis.probilityDropUpAbility.GetValue(item.probability);
            if (item.probability <= probability.max && prob > probability.min && types.Contains(item.type))
            {
                items.Add(item.GetFastItem());
            }
        }
        return items;
    }

    public static void Instantiate(FastItem item, Vector3 position, Quaternion rotation)
    {
        GameObject dropItem;
        // In a room the prefab is loaded by name under Items/ so every client gets it; offline it
        // is cloned directly. Either way the body is made non-kinematic and its ContainerItem
        // receives the item data.
        if (PhotonNetwork.inRoom)
        {
            dropItem = PhotonNetwork.Instantiate("Items/" + item.GetItem().prefab.name, position, rotation, 0);
        }
        else
            dropItem = Instantiate(item.GetItem().prefab, position, rotation);

        dropItem.GetComponent<Rigidbody>().isKinematic = false;
        dropItem.GetComponent < ContainerItem>().DropItem(item);
    }
}
