using Svelto.IoC;
using UnityEngine;

namespace Simulation.SinglePlayer
{
    internal sealed class PathController : MonoBehaviour
    {
        public PathNode[] nodes = new PathNode[0];

        public bool IsLargePath;

        [Inject]
        public AIMindSpawner MindSpawner { private get; set; }

        private void Awake()
        {
            for (int i = 0; i < nodes.Length; i++)
            {
                nodes[i].Controller = this;
                if (nodes[i].NextNode == null)
                {
                    nodes[i].NextNode = nodes[(i + 1) % nodes.Length];
                }
            }
        }

        private void Start()
        {
            if (MindSpawner != null)
            {
                MindSpawner.RegisterPathController(this);
            }
        }
    }
}
