internal sealed class NotificationCenter : GameObjectScreen
{
}
