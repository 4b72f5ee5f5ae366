using Svelto.ServiceLayer;

internal interface ILoginRequiredServiceRequest : IAnswerOnComplete<RequestResult>, IServiceRequest<string>
{
}
