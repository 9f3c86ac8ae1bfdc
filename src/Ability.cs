using UnityEngine;

/// <summary>
/// One ability's button: index names an entry of PlayerInformationStatic.GetAbilities(), nameAbility
/// is its localization key. Click (the button's handler) shows it in the menu.
/// </summary>
public class Ability : MonoBehaviour
{
    public int index;
    public string nameAbility;
    public AbilitiesMenu menu;

    public CustomAbility GetAbility()
    {
        return Core.pis.GetAbilities()[index];
    }

    public void Click()
    {
        menu.ShowInformation(this);
    }
}
