/*
 * Acts as a clickable shelter marker on the map. At Start it is unlocked if key is empty or the
 * player's shelter dictionary reports it. A click on an unlocked marker that has a scene plays a
 * sound and opens the shelter dialogue.
 */
using UnityEngine;

public class ShelterMap : MonoBehaviour {
    public string shelterName;
    public string scene;
    public int level;
    public Sprite spriteLogo;
    public Sprite spriteBlocked;
    public Sprite spritBg;
    public string key;

    public bool onActive;

    public void Start() {
        onActive = GetActive();
    }

    public bool GetActive() {
        if (key == string.Empty) {
            return true;
        }
        return Core.pis.GetDictionaryShelters(key);
    }

    private void OnMouseDown() {
        // Uses the lock state cached at Start, not a fresh GetActive call.
        if (!onActive) {
            return;
        }
        if (scene != string.Empty) {
            Core.sound.AudioOpen();
            MapUI.instance.ShowDialogueShelter(this);
        }
    }
}
