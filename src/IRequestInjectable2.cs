using Svelto.ServiceLayer;

internal interface IRequestInjectable2 : IServiceRequest<SyncRequestData>, IAnswerOnComplete
{
}
