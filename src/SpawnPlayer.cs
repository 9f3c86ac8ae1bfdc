/*
 * Spawns the player at the point whose lastScene matches the scene just left, or at the first
 * point if none does, with a small random offset on the ground plane.
 */
using UnityEngine;

public class SpawnPlayer : MonoBehaviour {

    void Start()
    {
        int index = 0;
        // Later matches override earlier ones, so the last matching point wins.
        for (int i = 0; i < pointsSpawn.Length; i++)
        {
            if (Core.gameManager.LastScene == pointsSpawn[i].lastScene)
            {
                index = i;
            }
        }
        // Integer Range excludes its maximum, so each axis offset is -2, -1, 0 or 1.
        var rand = new Vector3(Random.Range(-2,2), 0, Random.Range(-2, 2));
        Core.gameManager.SpawnPlayer(pointsSpawn[index].position()+rand, pointsSpawn[index].rotation());
    }
    public PointSpawn[] pointsSpawn;


    [System.Serializable]
    public class PointSpawn
    {
        public Transform point;
        public string lastScene;

        public Vector3 position()
        {
            return point.position;
        }

        public Quaternion rotation()
        {
            return point.rotation;
        }
    }
}
