/*
 * Pans the camera over the x/z plane from the "CameraMove" axis read through JoystickManager. Each
 * frame Update normalizes the axis into delta, eases direction toward it, and Track moves x and z
 * a smoothed step toward position plus direction, then clamps both to the bounds. The camera's y
 * is never changed.
 */
using UnityEngine;

public class CameraMoveMap : MonoBehaviour {
    public float xMargin;
    public float yMargin;

    public Vector2 maxXAndY;
    public Vector2 minXAndY;

    public float speedMove = 10;

    public float smooth=1;

    public Vector2 delta = new Vector2();
    private Vector2 direction = new Vector2();
    

    bool CheckXMargin(Vector3 position) {
        return Mathf.Abs(transform.position.x - position.x) > xMargin;
    }
    bool CheckZMargin(Vector3 position) {
        return Mathf.Abs(transform.position.z - position.z) > yMargin;
    }
    
    public void OnDrag(Vector2 delta) {
        this.delta=delta.normalized * speedMove;
    }

    public void OnDragEnd() {
        delta = new Vector2();
    }
    private void Update() {
        OnDrag(JoystickManager.GetAxis("CameraMove"));
        // The Lerp fraction is 2 * smooth * Time.deltaTime: with smooth 1 at 60 fps it is about
        // 0.033, so direction closes roughly 3% of its gap to delta each frame.
        direction=Vector2.Lerp(direction, delta, 2 * smooth * Time.deltaTime);
        Track(direction);
    }

    void Track(Vector2 direction) {
        float targetX = transform.position.x;
        float targetZ = transform.position.z;
        Vector3 position = new Vector3(transform.position.x + direction.x, 0f, transform.position.z+direction.y);
        // An axis moves only when its offset exceeds its margin. yMargin governs z, since movement
        // is on the x/z plane.
        if (CheckXMargin(position)) {
            targetX = Mathf.Lerp(transform.position.x, position.x, smooth * Time.deltaTime);
        }
        if (CheckZMargin(position)) {
            targetZ = Mathf.Lerp(transform.position.z, position.z, smooth * Time.deltaTime);
        }
        // minXAndY.y and maxXAndY.y bound z, not y.
        targetX = Mathf.Clamp(targetX, minXAndY.x, maxXAndY.x);
        targetZ = Mathf.Clamp(targetZ, minXAndY.y, maxXAndY.y);
        transform.position = new Vector3(targetX, transform.position.y, targetZ);
    }
}
