internal sealed class ScreenFader : GameObjectScreen
{
}
