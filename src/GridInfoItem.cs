/*
 * Fills a grid with description rows from a list of sprite-and-text pairs. Existing
 * DescriptionItem rows are reused, more are created from a prefab when the list is longer, and
 * leftover rows are hidden; a null list hides every row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public struct SimpleDescription
{
    public Sprite sprite;

    public string description;

    public SimpleDescription(Sprite sprite, string description)
    {
        this.sprite = sprite;
        this.description = description;
    }
}

public class GridInfoItem : MonoBehaviour
{
    public GameObject descriptionItemPref;

    public List<DescriptionItem> descriptions;

    public void SetInfoItem(List<SimpleDescription> simpleDescriptions)
    {
        if (simpleDescriptions == null)
        {
            foreach(var desc in this.descriptions)
            {
                if (desc.gameObject.activeSelf)
                {
                    desc.gameObject.SetActive(false);
                }
            }
            return;
        }

        // With 2 rows and 4 entries, rows 0 and 1 are reused and rows 2 and 3 are created; with 4
        // rows and 2 entries, rows 2 and 3 are hidden.
        int maxCount = Mathf.Max(descriptions.Count, simpleDescriptions.Count);
        for (int i = 0; i < maxCount; ++i)
        {
            if (simpleDescriptions.Count > i && descriptions.Count > i)
            {
                descriptions[i].SetItem(simpleDescriptions[i]);
                descriptions[i].gameObject.SetActive(true);
            }
            else if (simpleDescriptions.Count > i && descriptions.Count <= i)
            {
                // New rows are parented to this grid and kept in descriptions, so the next call
                // reuses them.
                DescriptionItem descriptionItem = Instantiate(descriptionItemPref, this.transform).GetComponent<DescriptionItem>();
                descriptionItem.SetItem(simpleDescriptions[i]);
                descriptions.Add(descriptionItem);
            }
            else if (simpleDescriptions.Count <= i && descriptions.Count > i)
            {
                descriptions[i].gameObject.SetActive(false);
            }
        }
    }
}
