using Svelto.ServiceLayer;

internal interface py : IServiceRequest, IAnswerOnComplete<string[]>
{
    void Complete();
}
