// Stand-in for the Unity engine: NavMeshAgent, which walks straight to its destination (y kept).
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, angularSpeed = 120f, stoppingDistance, radius = 0.5f, height = 2f;
        public bool isStopped, updateRotation = true;
        bool hasPath;
        Vector3 target;

        static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0f, v.z);

        /// <summary>
        /// Always succeeds here, whereas Unity's SetDestination returns false when no path can be
        /// requested.
        /// </summary>
        public bool SetDestination(Vector3 target) { this.target = target; return hasPath = true; }
        public bool Warp(Vector3 newPosition) { transform.position = newPosition; hasPath = false; return true; }

        internal override void EngineUpdate()
        {
            var d = Flat(target - transform.position);
            float dist = d.magnitude;
            if (isStopped || !hasPath || dist <= Mathf.Max(stoppingDistance, 0.01f)) return;
            var dir = d / dist;
            transform.position += dir * Mathf.Min(speed * Time.deltaTime, dist);
            if (updateRotation)
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(dir), angularSpeed * Time.deltaTime);
        }
    }
}
