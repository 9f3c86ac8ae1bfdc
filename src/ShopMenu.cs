using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop page of the game menu: tabs (the mail, MailMenu, is one), one shown at a time.
/// </summary>
public class ShopMenu : MonoBehaviour
{
    public Toggle[] types;
    public GameObject[] typesGO;
    public int curentType = 0;

    public void Start()
    {
        clickType(curentType);
    }

    public void clickType(int type)
    {
        types[curentType].transform.GetChild(0).gameObject.SetActive(false);
        types[type].transform.GetChild(0).gameObject.SetActive(true);
        for (int i = 0; i < typesGO.Length; i++)
            typesGO[i].SetActive(i == type);
        curentType = type;
    }

    /// <summary>
    /// The shop opens again on its first tab.
    /// </summary>
    public void Close()
    {
        clickType(0);
    }
}
