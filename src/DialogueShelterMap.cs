/*
 * Opens a dialog for a chosen shelter and stores its scene name, which Go loads; Exit clears that
 * name and hides the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogueShelterMap : MonoBehaviour
{
    public Text nameShelter;
    public Image bg;
    public string scene;
    public GameObject[] levels;

    public void SetDialogue(ShelterMap shelter)
    {
        // While the dialog is open, further selections are ignored, so the stored scene cannot
        // change under it.
        if (this.gameObject.activeSelf) return;
        this.nameShelter.text = shelter.shelterName;
        this.scene = shelter.scene;
        this.bg.sprite = shelter.spritBg;
        this.gameObject.SetActive(true);

        for (int i = 0; i < levels.Length; ++i)
        {
            levels[i].SetActive(true);
            // Markers below shelter.level stay on: with level 2 and four markers, markers 0 and 1
            // show and markers 2 and 3 are hidden.
            if (i >= shelter.level) levels[i].SetActive(false);
        }
    }

    public void Go ()
    {
        Core.sound.AudioTap();
        Core.gameManager.GoToScene(scene);
    }

    public void Exit ()
    {
        Core.sound.AudioClose();
        this.scene = string.Empty;
        this.gameObject.SetActive(false);
    }
}
