using Svelto.ServiceLayer;

internal interface CubeStatusRequest : IAnswerOnComplete<TimedSlot>, IServiceRequest
{
    void MarkCancelled();
}
