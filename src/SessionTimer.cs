internal sealed class SessionTimer : GameObjectScreen
{
}
