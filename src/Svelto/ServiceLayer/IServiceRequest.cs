/*
 * Service request that can Execute, with a generic form that also takes one injected dependency.
 */
namespace Svelto.ServiceLayer
{
    public interface IServiceRequest
    {
        void Execute();
    }

    public interface IServiceRequest<Dependency> : IServiceRequest
    {
        void Inject(Dependency dependency);
    }
}
