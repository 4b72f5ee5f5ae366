using UnityEngine;

internal struct ConnectionCell
{
    public readonly Vector3 mainCellPosition;

    public ConnectionCell(Vector3 mainCellPosition)
    {
        this.mainCellPosition = mainCellPosition;
    }
}
