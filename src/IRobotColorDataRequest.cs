using Svelto.ServiceLayer;

internal interface IRobotColorDataRequest : IServiceRequest<NameIdPair>, IAnswerOnComplete<byte[]>
{
}
