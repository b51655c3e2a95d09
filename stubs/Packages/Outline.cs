// Stand-in for cakeslice's Outline effect; it only keeps its enabled state.
namespace cakeslice
{
    public class Outline : UnityEngine.MonoBehaviour { }
}
