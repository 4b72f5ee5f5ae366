using Svelto.ServiceLayer;

internal interface IUintRequest : IAnswerOnComplete<uint>, IServiceRequest<uint>
{
}
