using UnityEngine;

internal sealed class TrailRenderer2
{
    private Transform _rig;
    private Vector3 _offset;

    public void SetRig(Transform rig)
    {
        _rig = rig;
        Apply();
    }

    public Vector3 GetOffset()
    {
        return _offset;
    }

    public void SetRigOffset(Vector3 offset)
    {
        _offset = offset;
        Apply();
    }

    private void Apply()
    {
        if (_rig != null)
        {
            _rig.localPosition = _offset;
        }
    }
}
