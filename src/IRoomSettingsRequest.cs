using Svelto.ServiceLayer;

internal interface IRoomSettingsRequest : IAnswerOnComplete<SaveOptions>, IServiceRequest
{
}
