using UnityEngine;

public sealed class CubeLegGraphics : MonoBehaviour
{
    public bool isTransferringWeight;
    public bool legChanged;
    public bool _polling;
}
