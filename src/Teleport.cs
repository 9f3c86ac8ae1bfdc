/*
 * Usable exit to another scene. When a procedural generator exists, the target is its next floor.
 * A linked door opens while the player is within 10 units and closes otherwise. Use loads the
 * level directly, or with ask set opens the next-floor menu instead.
 */
using UnityEngine;

public class Teleport : MonoBehaviour, IUsable {
    public bool CombineWithOther { get; set; }
    public ProceduralDoor door;
    public bool nextTeleport = false;
    public bool ask = false;
    public string nameLevel = string.Empty;

    public void Start()
    {
        if (Core.proceduralGenerate != null)
        {
            nameLevel = Core.proceduralGenerate.nextFloor;
        }
    }

    public void Update ()
    {
        if (Core.player != null && door != null)
        {
            float dist = (transform.position - Core.player.transform.position).magnitude;

            if (dist < 10f)
                door.Open();
            else door.Close();
        }
    }

    public void Show(bool value)
    {
    }

    public void Use()
    {
        if (!ask)
        {
            Core.gameManager.GoToScene(nameLevel);
        }
        else
            Core.hud.nextFloorMenu.ShowMenu(nameLevel);
    }

    void OnTriggerEnter(Collider other)
    {
        // Only the local player (typeNetwork 0) reacts. With nextTeleport the teleport fires on
        // entry, and in every case it is registered with the player as a usable object and removed
        // again on exit.
        if (other.tag == "Player" && other.GetComponent<Player>().typeNetwork == 0)
        {
            if(nextTeleport)
            {
                Use();
            }
            if (Core.player != null)
                Core.player.AddObjects(gameObject);
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player" && other.GetComponent<Player>().typeNetwork == 0)
        {
            Core.player.RemoveObjects(gameObject);
        }
    }
}
