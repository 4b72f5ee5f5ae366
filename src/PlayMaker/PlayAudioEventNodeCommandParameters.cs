namespace PlayMaker
{
    internal sealed class PlayAudioEventNodeCommandParameters
    {
    }
}
