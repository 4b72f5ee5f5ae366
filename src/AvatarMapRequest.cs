using Svelto.DataStructures;
using Svelto.ServiceLayer;

internal interface AvatarMapRequest : IAnswerOnComplete<ReadOnlyDictionary<string, AvatarInfo>>, IServiceRequest
{
}
