internal sealed class RemoteInputData : PlayerHistoryFrame
{
    public float horizontalAxis;

    public float forwardAxis;

    public bool moveUpwards;

    public bool moveDown;

    public bool pulseAR;

    public bool toggleLight;

    public void SetHorizontalAxis(float value)
    {
        horizontalAxis = value;
    }

    public void SetForwardAxis(float value)
    {
        forwardAxis = value;
    }

    public void SetMoveUpwards(bool value)
    {
        moveUpwards = value;
    }

    public void SetMoveDown(bool value)
    {
        moveDown = value;
    }

    public void SetToggleLight(bool value)
    {
        toggleLight = value;
    }
}
