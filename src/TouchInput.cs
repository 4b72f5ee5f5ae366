internal sealed class TouchInput : InputPlugin
{
    public override void Execute()
    {
    }
}
