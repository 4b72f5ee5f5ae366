using Svelto.DataStructures;
using Svelto.ServiceLayer;

internal interface CubeRarityRequest : IServiceRequest, IAnswerOnComplete<ReadOnlyDictionary<uint, CubeRarityData>>
{
}
