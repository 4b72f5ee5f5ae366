using Svelto.ServiceLayer;

internal interface afp : IServiceRequest<NameIdPair>, IAnswerOnComplete<byte[]>
{
}
