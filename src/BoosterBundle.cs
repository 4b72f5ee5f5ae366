using Svelto.Factories;
using Svelto.Ticker;
using UnityEngine;

internal sealed class BoosterBundle
{
    private Rigidbody _rigidbody;
    private ITicker _ticker;
    private IGameObjectFactory _gameObjectFactory;
    private FrameworkEvents _frameworkEvents;

    public void Setup(Rigidbody rigidbody, ITicker ticker, IGameObjectFactory gameObjectFactory, FrameworkEvents frameworkEvents)
    {
        _rigidbody = rigidbody;
        _ticker = ticker;
        _gameObjectFactory = gameObjectFactory;
        _frameworkEvents = frameworkEvents;
        _frameworkEvents.AddListener(OnSessionReset);
    }

    private void OnSessionReset()
    {
        _frameworkEvents.RemoveListener(OnSessionReset);
        _rigidbody = null;
    }
}
