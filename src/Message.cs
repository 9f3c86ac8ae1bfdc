/*
 * Shows a toast with a sprite and text, and destroys its own object lifeTime seconds after
 * SetMessage.
 */
using UnityEngine;
using UnityEngine.UI;

public class Message : MonoBehaviour {
    public Image image;
    public Text text;

    public float lifeTime = 3;
    public void SetMessage(Sprite sprite,string text) {
        this.text.text = text;
        image.sprite = sprite;
        Destroy(gameObject, lifeTime);
    }

}
