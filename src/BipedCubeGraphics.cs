internal sealed class BipedCubeGraphics : CubeMechLegGraphics
{
    public bool jumpingEffectPending;
    public bool landingEffectPending;
    public bool isSkidding;

    private bool _isAirborne;

    protected override void OnReset()
    {
        jumpingEffectPending = true;
        _isAirborne = true;
    }

    protected override void OnStepLanded()
    {
        if (_isAirborne)
        {
            _isAirborne = false;
            landingEffectPending = true;
        }
    }
}
