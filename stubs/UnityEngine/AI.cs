// Stand-in for Unity's NavMeshAgent: it walks its object straight toward the destination on the
// ground plane at its speed each frame, facing where it goes. There is no navigation mesh: the walkable
// ground is what no solid collider without a rigidbody covers, and at such an edge the agent slides
// along it or waits.
using StandIn;

namespace UnityEngine.AI
{
    public sealed class NavMeshAgent : Behaviour, IStepped
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool isStopped;

        Vector3 _destination;
        public bool hasPath { get; private set; }

        internal override void OnAttached() => Engine.stepped.Add(this);

        public bool SetDestination(Vector3 target)
        {
            _destination = target;
            hasPath = true;
            return true;
        }

        public void ResetPath() => hasPath = false;

        void IStepped.Step()
        {
            if (!hasPath || isStopped) return;
            Vector3 position = transform.position;
            Vector3 offset = new Vector3(_destination.x - position.x, 0f, _destination.z - position.z);
            float distance = offset.magnitude;
            if (distance <= stoppingDistance + 1e-3f)
            {
                hasPath = false;
                return;
            }
            float step = speed * Time.deltaTime;
            Vector3 full = offset.normalized * (step < distance ? step : distance), move = full;
            if (Physics.InsideStatic(position + move)) move = new Vector3(full.x, 0f, 0f);
            if (Physics.InsideStatic(position + move)) move = new Vector3(0f, 0f, full.z);
            if (Physics.InsideStatic(position + move)) move = Vector3.zero;
            transform.position = position + move;
            transform.rotation = Quaternion.Euler(0f, Mathf.Atan2(offset.x, offset.z) * Mathf.Rad2Deg, 0f);
        }
    }
}
