namespace PlayMaker
{
    internal sealed class ReceiveSingleCubeNodeInputParameters
    {
    }
}
