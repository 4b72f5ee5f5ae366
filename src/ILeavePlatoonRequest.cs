using Svelto.ServiceLayer;

internal interface ILeavePlatoonRequest : IServiceRequest, IAnswerOnComplete
{
}
