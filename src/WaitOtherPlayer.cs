/*
 * Makes a downed player usable by the local one. Within 5 units it is highlighted and registered
 * as a usable object, and Use hands WakeUpPlayer to the player's StartUsing so that this object's
 * Player wakes up. A marker from the HUD health bar follows the object on screen.
 */
using UnityEngine;

public class WaitOtherPlayer : MonoBehaviour, IUsable
{
    public bool CombineWithOther { get; set; }
    private Outline outline;
    private GameObject needHealth;
    private float border = 150f;

    void Start()
    {
        outline = GetComponent<Outline>();
        needHealth = Core.hud.otherHealthBar.AddNeedHealth();
    }
    public void Show(bool value)
    {
        if (outline != null)
            outline.enabled = value;
    }

    public void Use()
    {
        Core.player.StartUsing(new Player.UseObject(WakeUpPlayer), 10f, transform);
    }

    public void WakeUpPlayer()
    {
        GetComponent<Player>().WakeUp();
    }

    void Update()
    {
        FindPlayer();
        // The marker sits 2 units above the object and is clamped to stay 150 pixels inside each
        // screen edge; on a 1920-wide screen x stays between 150 and 1770.
        Vector3 pos = Camera.main.WorldToScreenPoint(transform.position + Vector3.up * 2f);

        if (pos.x > Screen.width - border)
            pos.x = Screen.width - border;
        else if (pos.x < border)
            pos.x = border;

        if (pos.y > Screen.height - border)
            pos.y = Screen.height - border;
        else if (pos.y < border)
            pos.y = border;

        needHealth.transform.position = pos;
    }

    /// <summary>
    /// Removes the highlight and destroys the HUD marker along with the object.
    /// </summary>
    public void OnDestroy()
    {
        Show(false);
        Destroy(needHealth);
    }

    public void FindPlayer()
    {
        if (Core.player != null)
        {
            if ((Core.player.transform.position - transform.position).magnitude <= 5f)
            {
                Core.player.AddObjects(gameObject);
                Show(true);
            }
            else
            {
                Core.player.RemoveObjects(gameObject);
                Show(false);
            }
        }
    }
}
