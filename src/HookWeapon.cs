using UnityEngine;

/// <summary>
/// A boss's hook: flies to a point and back; a player its trigger touches on the way out is pulled
/// along with it (Player.StartHook) until it is back, and onAttack goes false.
/// </summary>
public class HookWeapon : MonoBehaviour
{
    public Count distanceAttack = new Count(5, 15);
    public float speed = 20;
    public float speedHooking = 5;
    public bool onAttack;

    Vector3 point;
    Vector3 home;
    bool back;
    Player caught;

    public bool MayAttack(float magn)
    {
        return magn >= distanceAttack.min && magn <= distanceAttack.max;
    }

    public void StartHook(Vector3 point, Enemy enemy)
    {
        this.point = point;
        home = transform.position;
        back = false;
        caught = null;
        onAttack = true;
    }

    void FixedUpdate()
    {
        if (!onAttack)
            return;
        Vector3 to = back ? home : point;
        transform.position = Vector3.MoveTowards(transform.position, to, speed * Time.deltaTime);
        if (transform.position != to)
            return;
        if (!back)
        {
            back = true;
            return;
        }
        onAttack = false;
        if (caught != null && caught.PlayerStates == Player.States.Hooking)
            caught.StopHooking();
    }

    void OnTriggerEnter(Collider other)
    {
        Player player = other.GetComponent<Player>();
        if (!onAttack || back || player == null || player.die)
            return;
        caught = player;
        back = true;
        player.StartHook(transform, speedHooking);
    }
}
