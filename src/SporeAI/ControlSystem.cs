/*
 * Integer codes for bot movement: NavMesh agent or standard physics.
 */
namespace SporeAI
{
    public class ControlSystem
    {
        public static int NavMeshAgent = 0;
        public static int StandartPhysics = 1;
    }
}
