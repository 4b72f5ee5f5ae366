/*
 * A service request answered with an ItemGroup2 result, which also has an explicit Complete call.
 */
using Svelto.ServiceLayer;

internal interface PlatoonRequest : IAnswerOnComplete<ItemGroup2>, IServiceRequest
{
    void Complete();
}
