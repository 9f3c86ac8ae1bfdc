/*
 * Counts checks in PlayerPrefs under "RateUs" and shows the rating prompt, hiding the HUD, once
 * the count reaches 10. Rating or declining for good stores -1, which stops counting. Not Right
 * Now stores 6, so the prompt returns on the fourth check after.
 */
using UnityEngine;

public class RateUsMenu : MonoBehaviour {
    public string urlAndroid;
    public string urlIOS;

    public void CheckRateUs() {
        if (PlayerPrefs.HasKey("RateUs")) {
            int count = PlayerPrefs.GetInt("RateUs");
            if(count==-1) {
                return;
            }
            count++;
            if (count >= 10) {
                this.gameObject.SetActive(true);
                Core.hud.HUD.SetActive(false);
            }
            PlayerPrefs.SetInt("RateUs", count);
        } else {
            // The first check only creates the key at 0, so the prompt first appears on the
            // eleventh call.
            PlayerPrefs.SetInt("RateUs", 0);
        }
    }


    public void ClickSure() {
        Application.OpenURL(urlAndroid);
        PlayerPrefs.SetInt("RateUs",-1);
        this.gameObject.SetActive(false);
        Core.hud.HUD.SetActive(true);
    }

    public void ClickNotRightNow() {
        PlayerPrefs.SetInt("RateUs", 6);
        this.gameObject.SetActive(false);
        Core.hud.HUD.SetActive(true);
    }

    public void ClickDontAskAgain() {
        PlayerPrefs.SetInt("RateUs",-1);
        this.gameObject.SetActive(false);
        Core.hud.HUD.SetActive(true);
    }
}
