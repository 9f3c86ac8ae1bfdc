/*
 * Marks a level exit. When the player is within 3 units, it registers with the player and shows
 * its outline, and Use loads the stored level name.
 */
using UnityEngine;

public class MoveTo : MonoBehaviour, IUsable {
    public string nameLevel;
    Outline outline;
    public void Start () {
        outline = GetComponent<Outline>();
        // When a procedural generator exists, its start level replaces the inspector value.
        if (Core.proceduralGenerate != null) {
            nameLevel = Core.proceduralGenerate.nameLevelStart;
        }
        Show(false);
    }
    public void Show(bool value) {
        if (outline == null)
            return;
        // The enabled flag is written only when it changes.
        if (value != outline.enabled) {
            outline.enabled = value;
        }
    }
    public void Use() {
        Core.gameManager.GoToScene(nameLevel);
    }

    public bool CombineWithOther { get; set; }

    public void Update () {
        FindPlayer();
    }

    public void FindPlayer() {
        if (Core.player == null)
            return;
        // This check runs every frame, so RemoveObjects is called on each frame the player is out
        // of range.
        if ((Core.player.transform.position - transform.position).magnitude <= 3) {
            Core.player.AddObjects(gameObject);
            Show(true);
        } else {
            Core.player.RemoveObjects(gameObject);
            Show(false);
        }
    }
}
