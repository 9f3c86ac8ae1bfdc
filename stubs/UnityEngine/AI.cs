// Stand-in for the Unity engine: NavMeshAgent, which walks straight to its destination.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, angularSpeed = 120f, acceleration = 8f, stoppingDistance, radius = 0.5f, height = 2f, baseOffset;
        public bool isStopped, updateRotation = true, updatePosition = true, autoBraking = true;
        public bool hasPath { get; private set; }
        public bool pathPending => false;
        public bool isOnNavMesh => isActiveAndEnabled;
        public Vector3 velocity { get; set; }
        Vector3 target;

        public Vector3 destination { get => target; set => SetDestination(value); }

        public float remainingDistance
        {
            get { var d = target - transform.position; d.y = 0f; return hasPath ? d.magnitude : 0f; }
        }

        public bool SetDestination(Vector3 target) { this.target = target; hasPath = true; return true; }
        public void ResetPath() { hasPath = false; velocity = Vector3.zero; }
        public bool Warp(Vector3 newPosition) { transform.position = newPosition; ResetPath(); return true; }

        internal override void EngineUpdate()
        {
            velocity = Vector3.zero;
            if (isStopped || !hasPath || !updatePosition) return;
            var pos = transform.position;
            var d = target - pos;
            d.y = 0f;
            float dist = d.magnitude;
            if (dist <= Mathf.Max(stoppingDistance, 0.01f)) return;
            var dir = d / dist;
            velocity = dir * speed;
            transform.position = pos + dir * Mathf.Min(speed * Time.deltaTime, dist);
            if (updateRotation)
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(dir), angularSpeed * Time.deltaTime);
        }
    }
}
