using Svelto.DataStructures;
using Svelto.ServiceLayer;

internal interface CubeRarityRequest2 : IServiceRequest, IAnswerOnComplete<ReadOnlyDictionary<CubeTypeID, CubeDefinition>>
{
}
