using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list of items with a weight limit: the backpack, containers, the mail.
/// </summary>
public class BaseInventory : MonoBehaviour
{
    public List<FastItem> items = new List<FastItem>();
    public string nameShow;
    public float maxWeigth = 100;

    public float Weigth()
    {
        float sum = 0;
        foreach (FastItem item in items)
            sum += item.GetItem().weigth * item.count;
        return sum;
    }

    /// <summary>
    /// False when the item would pass maxWeigth. With combine, an item of a stackable kind joins
    /// the stack of the same index.
    /// </summary>
    public bool AddItem(FastItem item, bool combine = true)
    {
        ItemObject io = item.GetItem();
        if (Weigth() + io.weigth * item.count > maxWeigth)
            return false;

        if (combine && io.combine)
        {
            foreach (FastItem other in items)
            {
                if (other.index == item.index)
                {
                    other.count += item.count;
                    return true;
                }
            }
        }
        items.Add(item);
        return true;
    }

    public bool DeleteItem(FastItem item)
    {
        return items.Remove(item);
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void ShowInventory()
    {
    }

    /// <summary>
    /// A random whole amount from min to max, both included.
    /// </summary>
    [System.Serializable]
    public class Count
    {
        public int min;
        public int max;

        public Count(int min, int max)
        {
            this.min = min;
            this.max = max;
        }

        public int GetValue()
        {
            return Random.Range(min, max + 1);
        }
    }
}
