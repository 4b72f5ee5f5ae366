using Svelto.ServiceLayer;

internal interface CheckEACValidationRequest : IAnswerOnComplete, IServiceRequest<byte[]>
{
}
