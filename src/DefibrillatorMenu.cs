using System;
using UnityEngine;
using UnityEngine.UI;

public class DefibrillatorMenu : MonoBehaviour
{
    private static bool showAds = true;
    public Text use;
    public GameObject BtnADS;

    /// <summary>
    /// Turns on the ad button only when the static showAds flag is set and the stored "TimeADS"
    /// moment has passed (or none is stored).
    /// </summary>
    public void ShowMenu()
    {
        this.use.text = TORVORO.Localization.LocalizationManager.Localize("Inventory.DefebrillatorUse") + " ( " + Core.pis.defibrillator + " )";
        this.gameObject.SetActive(true);
        if (DefibrillatorMenu.showAds)
        {
            this.BtnADS.SetActive(true);
        }
        else
        {
            this.BtnADS.SetActive(false);
        }
        // Runs after the showAds check, so a cool-down that has not passed hides BtnADS.
        if (PlayerPrefs.HasKey("TimeADS"))
        {
            DateTime t = DateTime.Parse(PlayerPrefs.GetString("TimeADS"));
            if (t > TimeManager.DataNet)
            {
                this.BtnADS.SetActive(false);
            }
        }
    }

    public void Use()
    {
        // With no defibrillators the alarm plays and the player stays dead; the count never goes
        // below zero.
        if (Core.pis.defibrillator > 0)
        {
            Core.sound.AudioTap();
            Core.pis.defibrillator--;
            Core.hud.CloseDead();
        }
        else
        {
            Core.sound.AudioAlarm();
        }
    }

    public void UseADS()
    {
        DateTime dateTime = TimeManager.DataNet.AddHours(2.0);
        // Stores now plus two hours, e.g. 10:00 stores 12:00, which ShowMenu later parses back
        // with DateTime.Parse.
        PlayerPrefs.SetString("TimeADS", dateTime.ToString());
        Core.hud.CloseDead();
        DefibrillatorMenu.showAds = false;
    }

    public void Die()
    {
        Core.sound.AudioTap();
        Core.hud.ShowDeadMenu();
        // Dying through this menu re-arms the ad option; ShowMenu still waits out the stored cool-down.
        DefibrillatorMenu.showAds = true;
    }

    public void Tap()
    {
        Core.sound.AudioTap();
    }
}
