/*
 * Creates service requests by interface type. One overload also passes a dependency to requests
 * implementing IServiceRequest of that dependency.
 */
namespace Svelto.ServiceLayer
{
    public interface IServiceRequestFactory
    {
        RequestInterface Create<RequestInterface>() where RequestInterface : class, IServiceRequest;
        RequestInterface Create<RequestInterface, Dependency>(Dependency dependency) where RequestInterface : class, IServiceRequest<Dependency>;
    }
}
