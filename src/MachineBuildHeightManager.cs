using Svelto.Factories;
using Svelto.Ticker;
using UnityEngine;

internal sealed class MachineBuildHeightManager : ITickable
{
    private const float MAX_HEIGHT_ABOVE_GROUND = 100f;

    private Rigidbody _rigidbody;
    private ITicker _ticker;
    private float _maxHeight;
    private FrameworkEvents _frameworkEvents;

    public void Setup(Rigidbody rigidbody, ITicker ticker, float groundHeight, IGameObjectFactory gameObjectFactory, FrameworkEvents frameworkEvents)
    {
        _rigidbody = rigidbody;
        _ticker = ticker;
        _maxHeight = groundHeight + MAX_HEIGHT_ABOVE_GROUND;
        _frameworkEvents = frameworkEvents;
        _frameworkEvents.AddListener(OnSessionReset);
        _ticker.Add(this);
    }

    public void Tick(float deltaSec)
    {
        if (_rigidbody == null || _rigidbody.isKinematic)
        {
            return;
        }
        Vector3 position = _rigidbody.position;
        if (position.y <= _maxHeight)
        {
            return;
        }
        Vector3 velocity = _rigidbody.velocity;
        if (velocity.y > 0f)
        {
            velocity.y = 0f;
            _rigidbody.velocity = velocity;
        }
        position.y = _maxHeight;
        _rigidbody.position = position;
    }

    private void OnSessionReset()
    {
        _frameworkEvents.RemoveListener(OnSessionReset);
        _ticker.Remove(this);
        _rigidbody = null;
    }
}
