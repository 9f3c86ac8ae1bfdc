/*
 * Creates, at Awake, one child Image per sprite in icons, named icon plus its index; the icon
 * field ends holding only the last child.
 */
using UnityEngine.UI;
using UnityEngine;

public class IconPreview : MonoBehaviour
{
    public Sprite[] icons;

    GameObject icon;

    void Awake()
    {
        for (int i = 0; i < icons.Length; i++) {
            icon = new GameObject("icon" + i);
            icon.transform.SetParent(gameObject.transform);
            icon.AddComponent<RectTransform>();
            icon.AddComponent<Image>();
            icon.GetComponent<Image>().sprite = icons[i];
        }
    }

    void Update()
    {

    }
}
