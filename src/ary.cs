using Svelto.ServiceLayer;

internal interface ary : IServiceRequest, IAnswerOnComplete
{
}
