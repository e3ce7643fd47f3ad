// Stand-in for UnityEngine.AI.NavMeshAgent: keeps its destination and speed; there is no nav mesh, so it moves nothing.
namespace UnityEngine.AI
{
    public sealed class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public Vector3 destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }
    }
}
