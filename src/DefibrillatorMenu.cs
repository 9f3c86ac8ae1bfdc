using System;
using UnityEngine;
using UnityEngine.UI;

public class DefibrillatorMenu : MonoBehaviour
{
    private static bool showAds = true;
    public Text use;
    public GameObject BtnADS;

    /// <summary>
    /// Turns on the ad button only when the stored "TimeADS" moment has passed, and the static
    /// showAds flag that follows overrides that choice.
    /// </summary>
    public void ShowMenu()
    {
        this.use.text = TORVORO.Localization.LocalizationManager.Localize("Inventory.DefebrillatorUse") + " ( " + Core.pis.defibrillator + " )";
        this.gameObject.SetActive(true);
        if (PlayerPrefs.HasKey("TimeADS"))
        {
            DateTime t = DateTime.Parse(PlayerPrefs.GetString("TimeADS"));
            if (t <= TimeManager.DataNet)
            {
                this.BtnADS.SetActive(true);
            }
            else
            {
                this.BtnADS.SetActive(false);
            }
        }
        // Runs after the PlayerPrefs check, so showAds always decides the final state of BtnADS.
        if (DefibrillatorMenu.showAds)
        {
            this.BtnADS.SetActive(true);
        }
        else
        {
            this.BtnADS.SetActive(false);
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
        DateTime dateTime = TimeManager.DataNet;
        dateTime = dateTime.AddHours(2.0);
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
        // Dying through this menu re-arms the ad option for the next death.
        DefibrillatorMenu.showAds = true;
    }

    public void Tap()
    {
        Core.sound.AudioTap();
    }
}
