using UnityEngine;

internal sealed class ConnectionPoint
{
    public readonly Vector3 offset;
    public readonly Vector3 direction;

    public ConnectionPoint(Vector3 offset, Vector3 direction)
    {
        this.offset = offset;
        this.direction = direction;
    }
}
