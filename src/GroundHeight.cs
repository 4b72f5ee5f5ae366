using UnityEngine;

internal sealed class GroundHeight
{
    private const float PROBE_HEIGHT = 10000f;

    private float _groundHeight;
    private bool _groundFound;

    public float GetGroundHeight()
    {
        if (_groundFound)
        {
            return _groundHeight;
        }
        RaycastHit hit;
        if (Physics.Raycast(new Vector3(0f, PROBE_HEIGHT, 0f), Vector3.down, out hit, PROBE_HEIGHT * 2f, LayerMasks.LayerMask04))
        {
            _groundHeight = hit.point.y;
            _groundFound = true;
            return _groundHeight;
        }
        Collider[] colliders = Object.FindObjectsOfType<Collider>();
        float lowestTop = float.MaxValue;
        for (int i = 0; i < colliders.Length; i++)
        {
            if (colliders[i].attachedRigidbody == null && !colliders[i].isTrigger)
            {
                lowestTop = Mathf.Min(lowestTop, colliders[i].bounds.max.y);
            }
        }
        if (lowestTop < float.MaxValue)
        {
            _groundHeight = lowestTop;
            _groundFound = true;
        }
        return _groundHeight;
    }
}
