using Loot;

namespace PlayMaker
{
    internal sealed class GetCrateTypeRequestResult : IPlaymakerRequestReturnResults
    {
        public CrateCategory crateType;

        public GetCrateTypeRequestResult(CrateCategory crateType)
        {
            this.crateType = crateType;
        }

        public void SetDefaultReturnResults()
        {
            crateType = CrateCategory.Undefined;
        }
    }
}
