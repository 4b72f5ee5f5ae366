using Svelto.Ticker;
using UnityEngine;

internal sealed class CeilingInfo : ITickable
{
    private const float CEILING_MARGIN = 60f;
    private const float FADE_DISTANCE = 10f;
    private const float STOPPING_SPEED_PER_METRE = 0.5f;

    private float _ceilingHeight = float.MaxValue;
    private bool _ceilingFound;

    public void Tick(float delta)
    {
        if (_ceilingFound)
        {
            return;
        }
        Collider[] colliders = Object.FindObjectsOfType<Collider>();
        float top = float.MinValue;
        for (int i = 0; i < colliders.Length; i++)
        {
            if (colliders[i].attachedRigidbody == null && colliders[i].isTrigger == false)
            {
                top = Mathf.Max(top, colliders[i].bounds.max.y);
            }
        }
        if (top > float.MinValue)
        {
            _ceilingHeight = top + CEILING_MARGIN;
            _ceilingFound = true;
        }
    }

    public float GetCeilingHeight()
    {
        return _ceilingHeight;
    }

    public float ClampToCeiling(float upwardValue, float height)
    {
        if (upwardValue <= 0f)
        {
            return upwardValue;
        }
        return upwardValue * CeilingScale(height);
    }

    public Vector3 ClampToCeiling(Vector3 force, float height)
    {
        if (force.y > 0f)
        {
            force.y *= CeilingScale(height);
        }
        return force;
    }

    public float GetCeilingStoppingSpeed(float height)
    {
        if (height <= _ceilingHeight)
        {
            return 0f;
        }
        return -(height - _ceilingHeight) * STOPPING_SPEED_PER_METRE;
    }

    private float CeilingScale(float height)
    {
        return Mathf.Clamp01((_ceilingHeight - height) / FADE_DISTANCE);
    }
}
