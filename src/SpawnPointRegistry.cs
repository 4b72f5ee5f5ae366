internal sealed class SpawnPointRegistry
{
}
