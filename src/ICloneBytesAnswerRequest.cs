using Svelto.ServiceLayer;

internal interface ICloneBytesAnswerRequest : IAnswerOnComplete<byte[]>, IServiceRequest
{
}
