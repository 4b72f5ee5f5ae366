internal sealed class LootCrateRequestData
{
}
