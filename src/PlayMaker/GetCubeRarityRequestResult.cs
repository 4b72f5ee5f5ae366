using Loot;

namespace PlayMaker
{
    internal sealed class GetCubeRarityRequestResult : IPlaymakerRequestReturnResults
    {
        public CubeRarity rarity;

        public GetCubeRarityRequestResult(CubeRarity rarity)
        {
            this.rarity = rarity;
        }

        public void SetDefaultReturnResults()
        {
            rarity = CubeRarity.Undefined;
        }
    }
}
