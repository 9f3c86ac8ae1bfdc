/*
 * Spawns Message toasts into container, and while enabled registers itself as GameUI.messageBox.
 */
using UnityEngine;

public class MessageBox : MonoBehaviour {
    public GameObject messagePref;
    public Transform container;

    public void Show(string text,Sprite srite) {
        Message msg = Instantiate(messagePref, container).GetComponent<Message>();
        msg.SetMessage(srite, text);
    }

    public void OnEnable() {
        GameUI.messageBox = this;
    }

    public void OnDisable() {
        // Clears the shared reference only if it still points here, so a box that took over later
        // keeps its registration.
        if(GameUI.messageBox == this) {
            GameUI.messageBox = null;
        }
    }
}
