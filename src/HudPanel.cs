internal sealed class HudPanel : GameObjectScreen
{
}
