/*
 * Serializable min/max range that draws random values.
 */
using UnityEngine;

[System.Serializable]
public class Count
{
    public float min = 5;
    public float max = 10;

    public Count(float min,float max)
    {
        this.min = min;
        this.max = max;
    }

    public float GetCount()
    {
        return Random.Range(min, max);
    }

    /// <summary>
    /// Unity's int Random.Range excludes max, so min 1 and max 3 give 1 or 2; equal bounds return
    /// that value.
    /// </summary>
    public int GetInt()
    {
        if(min == max)
           return (int)max;

        return Random.Range((int)min, (int)max);
    }
}
