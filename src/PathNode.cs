using UnityEngine;

namespace Simulation.SinglePlayer
{
    internal sealed class PathNode : MonoBehaviour
    {
        public PathNode NextNode;

        public PathController Controller;

        public Vector3 position
        {
            get { return transform.position; }
        }
    }
}
