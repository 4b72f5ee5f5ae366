using Svelto.ServiceLayer;

internal interface ServiceRequest : IServiceRequest<string>, IAnswerOnComplete<ServiceResponse>
{
}
