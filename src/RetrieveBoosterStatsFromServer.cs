using Svelto.DataStructures;
using Svelto.ServiceLayer;

internal interface RetrieveBoosterStatsFromServer : IAnswerOnComplete<ReadOnlyDictionary<ItemCategory, BoosterStatsData>>, IServiceRequest
{
}
