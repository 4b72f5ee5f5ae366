namespace PlayMaker
{
    internal sealed class PlayMakerFSMConfig
    {
    }
}
