/*
 * Runs an abilities screen split into tabs, where one index picks a toggle, a localized title key
 * and a content object. Switching tabs moves the highlight, shows only the chosen content and
 * closes the detail panel. Start opens tab 0, and ability clicks go to the shared detail panel.
 */
using UnityEngine;
using UnityEngine.UI;
using TORVORO.Localization;
public class AbilitiesMenu : MonoBehaviour
{
    
    public Text type;
    public Toggle[] types;
    public string[] nameAbilities;
    public GameObject[] typesGO;
    public int curentType = 0;

    public InfoAbility infoAbility;

    public Text countAbility;
    
    
    public void Start()
    {
        clickType(0);
        infoAbility.Close();
    }

    public void clickType(int type)
    {
        // The old highlight is hidden before the new one is shown, so clicking the current tab
        // leaves its highlight on.
        types[curentType].transform.GetChild(0).gameObject.SetActive(false);
        types[type].transform.GetChild(0).gameObject.SetActive(true);

        this.type.text = LocalizationManager.Localize(nameAbilities[type]);
        for (int i = 0; i < types.Length; i++)
        {
            if (typesGO[i].activeSelf == true)
                typesGO[i].SetActive(false);
        }
        if (typesGO[type].activeSelf == false)
            typesGO[type].SetActive(true);

        curentType = type;
        infoAbility.Close();
    }

    public void ShowInformation(Ability ability)
    {
        infoAbility.ShowInformation(ability);
    }

    public void Tap()
    {
        Core.sound.AudioTap();
    }
}
