using System.Collections.Generic;
using Svelto.Context;
using Svelto.ES;
using Svelto.Ticker;

sealed class TargetScoreEngine : SingleNodeEngine<TargetNode>, IWaitForFrameworkDestruction, ITickable
{
    public TargetScoreEngine(IntSceneObserver teleportedObserver, TargetDestroyedObservable targetDestroyedObservable)
    {
        _teleportedObserver = teleportedObserver;
        _targetDestroyedObservable = targetDestroyedObservable;

        _teleportedObserver.AddAction(OnTargetRelocated);
        _targetDestroyedObservable.AddAction(OnTargetDestroyed);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        _teleportedObserver.RemoveAction(OnTargetRelocated);
        _targetDestroyedObservable.RemoveAction(OnTargetDestroyed);
    }

    protected override void Add(TargetNode node)
    {
        _targets[node.ID] = node;
    }

    protected override void Remove(TargetNode node)
    {
        _targets.Remove(node.ID);
        _destroyed.Remove(node.ID);
        _relocated.Remove(node.ID);
    }

    public void Tick(float deltaSec)
    {
        _pending.Clear();
        _pending.AddRange(_destroyed);
        _destroyed.Clear();
        for (int i = 0; i < _pending.Count; i++)
        {
            TargetNode node;
            if (_targets.TryGetValue(_pending[i], out node) && node.targetComponent.gameObject.activeSelf)
            {
                node.targetComponent.gameObject.SetActive(false);
                _score++;
            }
        }

        _pending.Clear();
        _pending.AddRange(_relocated);
        _relocated.Clear();
        for (int i = 0; i < _pending.Count; i++)
        {
            TargetNode node;
            if (_targets.TryGetValue(_pending[i], out node) && !node.targetComponent.gameObject.activeSelf)
            {
                node.targetComponent.gameObject.SetActive(true);
            }
        }
    }

    void OnTargetDestroyed(ref int targetId)
    {
        _destroyed.Add(targetId);
    }

    void OnTargetRelocated(ref int targetId)
    {
        _relocated.Add(targetId);
    }

    readonly IntSceneObserver _teleportedObserver;
    readonly TargetDestroyedObservable _targetDestroyedObservable;
    readonly Dictionary<int, TargetNode> _targets = new Dictionary<int, TargetNode>();
    readonly HashSet<int> _destroyed = new HashSet<int>();
    readonly HashSet<int> _relocated = new HashSet<int>();
    readonly List<int> _pending = new List<int>();
    int _score;
}
