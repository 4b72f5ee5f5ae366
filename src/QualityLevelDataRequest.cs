using Svelto.ServiceLayer;

internal interface QualityLevelDataRequest : IAnswerOnComplete<QualityLevelDataResponse>, IServiceRequest
{
}
