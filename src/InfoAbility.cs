/*
 * Fills the panel from the ability's CustomAbility and shows Upgrade only when a next level exists
 * and the player has ability points. Upgrade checks both again, takes one point, raises the level
 * and redraws through ShowInformation.
 */
using UnityEngine;
using UnityEngine.UI;
using TORVORO.Localization;

/// <summary>
/// The selected ability's panel: name, level, percent now and next; Upgrade (the button's handler)
/// spends one ability point on the next level.
/// </summary>
public class InfoAbility : MonoBehaviour
{
    public Text nameAbility;
    public Text level;
    public Text procent;
    public GameObject upgrade;

    Ability ability;

    public void ShowInformation(Ability ability)
    {
        this.ability = ability;
        gameObject.SetActive(true);
        CustomAbility custom = ability.GetAbility();
        // Levels run from 0 to GetLengtn() - 1, e.g. a length of 4 shows "2/3" at level 2, and
        // next is false at level 3.
        bool next = custom.curent < custom.GetLengtn() - 1;
        nameAbility.text = LocalizationManager.Localize(ability.nameAbility);
        level.text = custom.curent + "/" + (custom.GetLengtn() - 1);
        procent.text = custom.GetProcent() + "%" + (next ? " -> " + custom.GetNextProcent() + "%" : "");
        upgrade.SetActive(next && Core.pis.ability.Value > 0);
    }

    public void Upgrade()
    {
        CustomAbility custom = ability.GetAbility();
        if (Core.pis.ability.Value <= 0 || custom.curent >= custom.GetLengtn() - 1)
            return;
        Core.pis.ability = new SafeInt(Core.pis.ability.Value - 1);
        custom.AddAbility();
        ShowInformation(ability);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
