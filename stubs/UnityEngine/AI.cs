// Stand-in for Unity's NavMeshAgent.
namespace UnityEngine.AI
{
    public sealed class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;

        public bool SetDestination(Vector3 target) => true;

        public void ResetPath() { }
    }
}
