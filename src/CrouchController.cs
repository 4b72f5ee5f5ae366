internal sealed class CrouchController : GameObjectScreen
{
}
