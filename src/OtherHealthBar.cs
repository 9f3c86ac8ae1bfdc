/*
 * Keeps health bars on screen following world targets. AddBar sends targets flagged individualHP
 * to the single shared boss bar, and otherwise instantiates a bar, tracks it in hPBars and places
 * it. Update repositions each tracked bar every frame by projecting a point above its target
 * through the main camera. RemoveBar hides the boss bar but destroys other bars.
 */
using System.Collections.Generic;
using UnityEngine;

public class OtherHealthBar : MonoBehaviour {
    public GameObject barPref;
    public GameObject needObjectPref;
    public HealthBar bossBar;
    public List<HealthBar> hPBars = new List<HealthBar>();

    private void Update() {
        foreach (HealthBar HpBar in hPBars) {
            SetPosition(HpBar);
        }
    }

    public void SetPosition(HealthBar hpBar) {
        // The anchor sits height plus one world unit above the target; with height 2 it is 3 units
        // up.
        Vector3 screenPosition = Camera.main.WorldToScreenPoint(hpBar.hp._transform.position + Vector3.up * (hpBar.height + 1));
        bool visible = true;
        // A point behind the camera projects mirrored: its bar is hidden.
        if (screenPosition.z < 0)
        {
            visible = false;
        }
        // Bars stay visible up to 100 pixels past each screen edge, so on a 1920-wide screen x
        // from -100 to 2020 is kept.
        if (screenPosition.x > Screen.width + 100)
        {
            visible = false;
        }
        else if (screenPosition.x < -100)
        {
            visible = false;
        }

        if (screenPosition.y > Screen.height + 100)
        {
            visible = false;
        }
        else if (screenPosition.y < -100)
        {
            visible = false;
        }

        // Only a change in visibility calls SetActive. The position is written either way, so a
        // hidden bar is already placed when it reappears.
        if (hpBar.gameObject.activeSelf != visible)
        {
            hpBar.gameObject.SetActive(visible);
        }

        hpBar.transform.position = screenPosition;

    }

    public HealthBar AddBar(string _nameHP ,IHealth _hp, float height, Color color) {
        // The boss bar is reused and never added to hPBars, so Update does not move it.
        if(_hp.individualHP) {
            bossBar.SetHealthBar(_nameHP,_hp, height, color);
            return bossBar;
        }
        HealthBar HpBar = Instantiate(barPref, transform).GetComponent<HealthBar>();
        hPBars.Add(HpBar);
        HpBar.SetHealthBar(_nameHP, _hp, height, color);
        SetPosition(HpBar);
        return HpBar;
    }

    public void ShowBar(HealthBar bar)
    {
        if(bar.gameObject.activeSelf==false)
        {
            bar.gameObject.SetActive(true);
        }
    }

    public void CloseBar(HealthBar bar)
    {
        if (bar.gameObject.activeSelf == true)
        {
            bar.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Null is ignored; the shared boss bar is only hidden, for the next boss.
    /// </summary>
    public void RemoveBar(HealthBar bar) {
        if(bar == null) {
            return;
        }
        if (bar == bossBar) {
            CloseBar(bar);
            return;
        }
        if (hPBars.Contains(bar)) {
            hPBars.Remove(bar);
        }
        Destroy(bar.gameObject);
    }

    /// <summary>
    /// The spawned object goes back to the caller and is not tracked in hPBars.
    /// </summary>
    public GameObject AddNeedHealth()
    {
        return Instantiate(needObjectPref, transform);
    }

}
