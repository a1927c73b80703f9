// Stand-in for UnityEngine.Rigidbody (Unity 4 API): nothing is simulated; it only keeps its settings.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool useGravity = true;
    }
}
