/*
 * Shows one icon-and-text row: each overload copies a sprite into the image and a string into the
 * label, the second taking both from a SimpleDescription.
 */
using UnityEngine;
using UnityEngine.UI;

public class DescriptionItem : MonoBehaviour
{
    public Image image;
    public Text text;

    public void SetItem(Sprite sprite, string description)
    {
        this.image.sprite = sprite;
        this.text.text = description;
    }

    public void SetItem(SimpleDescription simpleDescription)
    {
        this.image.sprite = simpleDescription.sprite;
        this.text.text = simpleDescription.description;
    }

}
