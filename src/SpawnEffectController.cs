using System;
using UnityEngine;

public sealed class SpawnEffectController : MonoBehaviour
{
    public float effectDuration = 1f;

    private Action _onComplete;
    private float _elapsed;
    private bool _playing;

    public void StartSpawnEffect(float size, Action onComplete)
    {
        transform.localScale = Vector3.one * size;
        _onComplete = onComplete;
        _elapsed = 0f;
        _playing = true;
    }

    private void Update()
    {
        if (_playing == false)
        {
            return;
        }
        _elapsed += Time.deltaTime;
        if (_elapsed >= effectDuration)
        {
            _playing = false;
            Action onComplete = _onComplete;
            _onComplete = null;
            if (onComplete != null)
            {
                onComplete();
            }
        }
    }
}
