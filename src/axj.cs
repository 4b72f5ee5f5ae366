using Svelto.ServiceLayer;

internal interface axj : IAnswerOnComplete<byte[]>, IServiceRequest
{
}
