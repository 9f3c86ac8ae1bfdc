/*
 * Lightweight item record holding a catalog index, type, stack count, condition status and a
 * random identification that separates otherwise equal items. Constructors build it empty, from
 * raw fields, or from a catalog item. GetItem looks the item back up in Core.inventory.allItems,
 * and equality and hashing cover all five fields.
 */
using UnityEngine;
using System;

[System.Serializable]
public class FastItem
{
    public int index;
    public int type;
    public int count;
    public float status;

    [HideInInspector]
    public int identification;

    /// <summary>
    /// Shared empty item; its index of -1 makes GetItem return null.
    /// </summary>
    public static FastItem none = new FastItem();

    /// <summary>
    /// One generator for every identification: generators made one after another may share a
    /// time seed and repeat the same numbers.
    /// </summary>
    static readonly System.Random rnd = new System.Random();

    public FastItem()
    {
        index = -1;
        type = -1;
        count = 1;
        status = 0;
        identification = 0;
    }

    public FastItem(int index,int type)
    {
        this.index = index;
        this.type = type;
        this.count = 1;
        this.status = 100;
        // Next's upper bound is exclusive, so ids run 1..998, and two items can still draw the
        // same one.
        identification = rnd.Next(1, 999);
    }

    public FastItem(int index, int type,int count,float status)
    {
        this.index = index;
        this.type = type;
        this.count = count;
        this.status = status;
        identification = rnd.Next(1, 999);
    }

    public FastItem(int index, int type, int count, float status,int identification)
    {
        this.index = index;
        this.type = type;
        this.count = count;
        this.status = status;
        this.identification = identification;
    }

    /// <summary>
    /// status is not set here, so it keeps the float default of 0.
    /// </summary>
    public FastItem(ItemScriptableObject item)
    {
        this.index = item.id;
        this.type = (int)item.type;
        this.count = 1;
        identification = rnd.Next(1, 999);
    }

    public FastItem(ItemObject item)
    {
        this.index = item.id;
        this.type = (int)item.type;
        this.count = 1;
        // Weapons and clothes get a random status from the item; every other type starts at 100.
        if (type == (int)TypeItem.weapon || type == (int)TypeItem.clothes)
        {
            this.status = item.GetRandomStatus();
        }
        else
        {
            this.status = 100;
        }

        identification = rnd.Next(1, 999);
    }

    /// <summary>
    /// status is compared with exact float equality, and identification counts too, so two
    /// otherwise identical stacks with different ids are unequal.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null || this.GetType() != obj.GetType())
        {
            return false;
        }

        FastItem other = (FastItem)obj;
        if (this.index == other.index &&
            this.type == other.type &&
            this.count == other.count &&
            this.status == other.status &&
            this.identification == other.identification)
            return true;

        return false;
    }

    /// <summary>
    /// Clone keeps identification, so the copy Equals the original; CloneWithOtherId draws a new
    /// one, so that copy does not.
    /// </summary>
    public FastItem Clone()
    {
        return new FastItem(index, type, count, status,identification);
    }

    public FastItem CloneWithOtherId()
    {
        return new FastItem(index, type, count, status,rnd.Next(1, 999));
    }

    /// <summary>
    /// XOR of the same five fields that Equals compares, so equal items hash alike.
    /// </summary>
    public override int GetHashCode()
    {
        return this.index.GetHashCode() ^
            this.type.GetHashCode() ^
            this.count.GetHashCode() ^
            this.status.GetHashCode() ^
            this.identification.GetHashCode();
    }

    public void SetRandomStatus()
    {
        if (type == (int)TypeItem.weapon || type == (int)TypeItem.clothes)
        {
            status = GetItem().GetRandomStatus();
        }
        else
        {
            status = 100;
        }
    }

    /// <summary>
    /// Only coin items get a random count. max is exclusive here.
    /// </summary>
    public void SetRandomCountCoint(int min,int max)
    {
        if(type == (int)TypeItem.coin)
           count = UnityEngine.Random.Range(min, max);
    }

    /// <summary>
    /// index is used directly as a position in Core.inventory.allItems.
    /// </summary>
    public ItemObject GetItem()
    {
        if(index == -1)
           return null;

        return Core.inventory.allItems[index];
    }
}
