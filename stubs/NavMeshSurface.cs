// Stand-in for the NavMesh building component: BuildNavMesh only marks it built.
namespace UnityEngine.AI
{
    public class NavMeshSurface : MonoBehaviour
    {
        public bool built;

        public void BuildNavMesh()
        {
            built = true;
        }
    }
}
