using UnityEngine;

internal sealed class ConnectionTarget
{
    private readonly ConnectionCell _cell;

    public ConnectionTarget(Vector3 mainCellPosition)
    {
        _cell = new ConnectionCell(mainCellPosition);
    }

    public ConnectionCell GetConnectionCellPosition()
    {
        return _cell;
    }
}
