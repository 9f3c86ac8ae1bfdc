using System;
using UnityEngine;

/// <summary>
/// Shows the daily gift once a day has passed since the last one, by network time.
/// </summary>
public class DailyGiftMenu : MonoBehaviour
{
    public void CheckDate()
    {
        DateTime now = TimeManager.DataNet;
        if (now == DateTime.MinValue)
            return;
        if (PlayerPrefs.HasKey("DailyGift") && now < new DateTime(long.Parse(PlayerPrefs.GetString("DailyGift"))).AddDays(1))
            return;
        PlayerPrefs.SetString("DailyGift", now.Ticks.ToString());
        gameObject.SetActive(true);
    }
}
