using UnityEngine;

public class WeaponRaycast : MonoBehaviour
{
    private const int MaxPassThroughs = 8;
    private const float PassThroughStep = 0.01f;

    private float _maxRange;
    private Vector3 _aimPoint;
    private Vector3 _targetPoint;

    public Vector3 aimPoint
    {
        get { return _aimPoint; }
    }

    public Vector3 targetPoint
    {
        get { return _targetPoint; }
    }

    public void SetMaxRange(float maxRange)
    {
        _maxRange = maxRange;
    }

    protected virtual Ray GetAimRay()
    {
        return new Ray(transform.position, transform.forward);
    }

    private void Update()
    {
        Cast(GetAimRay());
    }

    private void Cast(Ray ray)
    {
        Vector3 origin = ray.origin;
        Vector3 direction = ray.direction;
        float remaining = _maxRange;
        _aimPoint = origin + direction * _maxRange;
        _targetPoint = _aimPoint;
        for (int i = 0; i < MaxPassThroughs && remaining > 0f; i++)
        {
            RaycastHit hit;
            if (!Physics.Raycast(origin, direction, out hit, remaining, HitScanner.ActiveLayerMask))
            {
                return;
            }
            if (GameObjectResolver.GetRootGameObject(hit.transform) != gameObject)
            {
                _aimPoint = hit.point;
                _targetPoint = hit.point;
                return;
            }
            float travelled = hit.distance + PassThroughStep;
            origin += direction * travelled;
            remaining -= travelled;
        }
    }
}
