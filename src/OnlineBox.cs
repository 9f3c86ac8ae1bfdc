/*
 * Makes an object usable when the player stands near it outside a Photon room. Each frame, within
 * 3 units it registers itself with the player and turns its outline on. Otherwise, and always
 * while in a room, it hides the outline and unregisters itself. Use calls Core.hud.ShowOnline.
 */
using UnityEngine;

public class OnlineBox : MonoBehaviour, IUsable {
    public bool CombineWithOther { get; set; }

    private Outline outline;

    public void Start() {
        outline = GetComponent<Outline>();
    }

    public void Show(bool value) {
        if (outline == null)
            return;
        if (value != outline.enabled)
            outline.enabled = value;
    }

    void Update() {
        FindPlayer();
    }

    public void FindPlayer() {
        if (Core.player == null)
            return;

        if (PhotonNetwork.inRoom) {
            Show(false);
            Core.player.RemoveObjects(gameObject);
        }
        else if ((Core.player.transform.position - transform.position).magnitude <= 3) {
            Core.player.AddObjects(gameObject);
            Show(true);
        }
        else {
            Show(false);
            Core.player.RemoveObjects(gameObject);
        }
    }

    public void Use() {
        Core.hud.ShowOnline();
    }
}
