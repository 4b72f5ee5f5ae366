using Svelto.DataStructures;
using Svelto.IoC;
using UnityEngine;

namespace Simulation.SinglePlayer
{
    internal sealed class AIMind : MonoBehaviour
    {
        private const float ArrivalRadius = 2f;

        public float maxSpeed;

        public float maxTurningSpeed;

        public bool largeMachine;

        public float totalLifeTime;

        public float respawnAfterStuck;

        public float respawnDistance;

        public DriveSettings shootingInfo;

        public int aiIndex;

        public PathNode nextPathNode;

        public readonly AIMachineDriver moveMachine = new AIMachineDriver();

        private FasterList<Transform> _pathSet;

        [Inject]
        public AIMindSpawner MindSpawner { private get; set; }

        public void Initialise(FasterList<Transform> pathSet)
        {
            _pathSet = pathSet;
        }

        private void Start()
        {
            if (MindSpawner != null)
            {
                MindSpawner.RegisterMind(this);
            }
        }

        private void Update()
        {
            if (nextPathNode == null)
            {
                return;
            }
            Vector3 target = nextPathNode.position;
            Vector3 toTarget = target - transform.position;
            moveMachine.Steer(transform, target);
            if (toTarget.magnitude <= ArrivalRadius)
            {
                nextPathNode = nextPathNode.NextNode;
                return;
            }
            transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(toTarget), maxTurningSpeed * Time.deltaTime);
            transform.position = Vector3.MoveTowards(transform.position, target, maxSpeed * Time.deltaTime);
        }

        private void OnDestroy()
        {
            if (MindSpawner != null)
            {
                MindSpawner.UnregisterMind(this);
            }
        }
    }
}
