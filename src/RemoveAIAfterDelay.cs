using UnityEngine;

namespace Simulation.SinglePlayer
{
    internal sealed class RemoveAIAfterDelay : MonoBehaviour
    {
        public float totalLifeTime;

        public float respawnAfterStuck;

        public float respawnDistance;

        public AIMind mind;

        private float _age;

        private float _sinceStuckCheck;

        private Vector3 _lastCheckedPosition;

        private void Start()
        {
            _lastCheckedPosition = transform.position;
        }

        private void Update()
        {
            float deltaTime = Time.deltaTime;
            _age += deltaTime;
            if (_age >= totalLifeTime)
            {
                Destroy(gameObject);
                return;
            }
            _sinceStuckCheck += deltaTime;
            if (respawnAfterStuck <= 0f || _sinceStuckCheck < respawnAfterStuck)
            {
                return;
            }
            _sinceStuckCheck = 0f;
            if (Vector3.Distance(transform.position, _lastCheckedPosition) < respawnDistance && mind != null && mind.nextPathNode != null)
            {
                transform.position = mind.nextPathNode.position;
            }
            _lastCheckedPosition = transform.position;
        }
    }
}
