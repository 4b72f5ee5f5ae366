namespace PlayMaker
{
    internal sealed class GenerateNextSetOfGameObjectsCommandParameters
    {
    }
}
