using UnityEngine;

/// <summary>
/// The item an item prefab stands for. Once dropped it lies in the world, and the player near it
/// picks it up into the backpack.
/// </summary>
public class ContainerItem : MonoBehaviour, IUsable
{
    public FastItem item = FastItem.none;
    public bool dropped;
    public float minDistance = 2;

    public bool CombineWithOther { get; set; }

    public void DropItem(FastItem item)
    {
        this.item = item;
        dropped = true;
    }

    public void Show(bool value)
    {
        Outline outline = GetComponent<Outline>();
        if (outline != null && outline.enabled != value)
            outline.enabled = value;
    }

    public void Use()
    {
        if (!Core.pis.inventory.AddItem(item))
        {
            Core.sound.AudioAlarm();
            return;
        }
        Core.player.RemoveObjects(gameObject);
        Core.player.GradItem();
        if (PhotonNetwork.inRoom)
            PhotonNetwork.Destroy(gameObject);
        else
            Destroy(gameObject);
    }

    public void Update()
    {
        if (!dropped || Core.player == null)
            return;
        if ((Core.player.transform.position - transform.position).magnitude <= minDistance)
            Core.player.AddObjects(gameObject);
        else
        {
            Core.player.RemoveObjects(gameObject);
            Show(false);
        }
    }
}
