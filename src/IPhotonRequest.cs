using Svelto.ServiceLayer;

internal interface IPhotonRequest : IAnswerOnComplete, IServiceRequest
{
}
