using Svelto.ServiceLayer;

internal interface ILoadRoundDataRequest : IAnswerOnComplete<RoundData>, IServiceRequest
{
    void ForceRefresh();
}
