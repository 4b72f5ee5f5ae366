using Svelto.ServiceLayer;

internal interface IRequestInjectable : IServiceRequest<ControlParameters>, IAnswerOnComplete<ControlType>
{
}
