using Svelto.ServiceLayer;

internal interface aqi : IServiceRequest, IAnswerOnComplete<GroupServiceResponse>
{
}
