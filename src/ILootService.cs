using Svelto.DataStructures;
using Svelto.ServiceLayer;

internal interface ILootService : IAnswerOnComplete<ReadOnlyDictionary<string, MachineData>>, IServiceRequest
{
}
