namespace PlayMaker
{
    internal sealed class CreateGameObjectWithInjectCommandParameters
    {
    }
}
