// Stand-in for the NavMesh building component: BuildNavMesh does nothing (agents walk straight).
namespace UnityEngine.AI
{
    public class NavMeshSurface : MonoBehaviour
    {
        public void BuildNavMesh()
        {
        }
    }
}
