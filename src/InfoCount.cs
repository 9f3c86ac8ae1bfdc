using UnityEngine;
using UnityEngine.UI;

public class InfoCount : MonoBehaviour
{
    public Text count;
    private string text;

    /// <summary>
    /// Skips repeated text; any new text also makes the counter visible.
    /// </summary>
    public void SetText(string text)
    {
        if (this.text == text) return;

        this.text = text;
        this.count.text = text;
        this.SetActive(true);
    }

    public void SetActive(bool value)
    {
        // Calls SetActive only when the state actually changes.
        if (this.gameObject.activeSelf != value)
        {
            this.gameObject.SetActive(value);
        }
    }
    
}
