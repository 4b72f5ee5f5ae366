using UnityEngine;

internal sealed class CrosshairWidget : MonoBehaviour
{
    public NanoBeamCrosshairInfo NanoBeamCrosshair;
}
