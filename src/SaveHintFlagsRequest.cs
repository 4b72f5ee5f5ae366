using Svelto.ServiceLayer;

internal interface SaveHintFlagsRequest : IServiceRequest<byte[]>
{
}
