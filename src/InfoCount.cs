/*
 * A counter label that shows itself whenever text is set and writes to the Text component only
 * when the string changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoCount : MonoBehaviour
{
    public Text count;
    private string text;

    /// <summary>
    /// Makes the counter visible; skips repeated text.
    /// </summary>
    public void SetText(string text)
    {
        this.SetActive(true);
        if (this.text == text) return;

        this.text = text;
        this.count.text = text;
    }

    public void SetActive(bool value)
    {
        // Compares first, so a state that already matches is not set again.
        if (this.gameObject.activeSelf != value)
        {
            this.gameObject.SetActive(value);
        }
    }
    
}
