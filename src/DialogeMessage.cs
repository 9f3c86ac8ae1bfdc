/*
 * Sets the message text, then shows or hides the dialog according to the flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogeMessage : MonoBehaviour
{
    public Text text;

    public void SetMessage(bool value, string message)
    {
        this.text.text = message;
        this.gameObject.SetActive(value);
    }
}
