internal sealed class AmmoCrateSpawner
{
}
