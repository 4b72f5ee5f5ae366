internal sealed class LevelLoader : GameObjectScreen
{
}
