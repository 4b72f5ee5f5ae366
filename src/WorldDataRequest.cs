using Svelto.ServiceLayer;

internal interface WorldDataRequest : IServiceRequest, IAnswerOnComplete<ToggleState>
{
}
