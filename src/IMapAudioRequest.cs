using Svelto.ServiceLayer;

internal interface IMapAudioRequest : IAnswerOnComplete<string>, IServiceRequest
{
}
