internal sealed class Localizer : GameObjectScreen
{
}
