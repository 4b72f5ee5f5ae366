using Svelto.ServiceLayer;

internal interface cbp : IServiceRequest, IAnswerOnComplete<uint>
{
}
