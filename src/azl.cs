using Svelto.ServiceLayer;

internal interface azl : IServiceRequest<st>, IAnswerOnComplete<st>
{
}
