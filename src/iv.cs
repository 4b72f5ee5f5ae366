using ABTesting;
using Svelto.ServiceLayer;

internal interface iv : IAnswerOnComplete<(int buildNumber, TestInfo testInfo)>, IServiceRequest
{
}
