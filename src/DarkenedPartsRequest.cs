using Svelto.ServiceLayer;

internal interface DarkenedPartsRequest : IServiceRequest, IAnswerOnComplete
{
}
