/*
 * Shows the player's level as text and fills a bar with progress toward the next level, reading
 * Core.pis each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelBar : MonoBehaviour {
    public Text text;
    public Image slider;
    int level;
    void Update () {
        if (Core.pis == null)
            return;
        if (level != Core.pis.level && text!=null) {
            level = Core.pis.level.Value;
            text.text = level.ToString();
        }
        // Score 50 with scoreNextLevel 200 gives a fill of 0.25.
        slider.fillAmount = (float)Core.pis.score.Value / (float)Core.pis.scoreNextLevel;
    }
}
