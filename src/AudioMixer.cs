internal sealed class AudioMixer : GameObjectScreen
{
}
