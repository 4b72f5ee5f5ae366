using Svelto.ServiceLayer;

internal interface INameRequest : IAnswerOnComplete<bool>, IServiceRequest<PlayerNameInfo>
{
}
