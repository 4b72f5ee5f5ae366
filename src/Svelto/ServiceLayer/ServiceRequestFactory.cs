using System;
using System.Collections.Generic;

namespace Svelto.ServiceLayer
{
    public abstract class ServiceRequestFactory : IServiceRequestFactory
    {
        readonly Dictionary<Type, Func<IServiceRequest>> _relations = new Dictionary<Type, Func<IServiceRequest>>();

        public RequestInterface Create<RequestInterface>() where RequestInterface : class, IServiceRequest
        {
            return (RequestInterface)Build(typeof(RequestInterface));
        }

        public RequestInterface Create<RequestInterface, Dependency>(Dependency dependency) where RequestInterface : class, IServiceRequest<Dependency>
        {
            RequestInterface request = (RequestInterface)Build(typeof(RequestInterface));
            request.Inject(dependency);
            return request;
        }

        protected void AddRelation<RequestInterface, RequestClass>() where RequestInterface : IServiceRequest where RequestClass : class, RequestInterface, new()
        {
            _relations[typeof(RequestInterface)] = () => new RequestClass();
        }

        protected void AddRelation<RequestInterface, RequestClass, Dependency>() where RequestInterface : IServiceRequest<Dependency> where RequestClass : class, RequestInterface, new()
        {
            _relations[typeof(RequestInterface)] = () => new RequestClass();
        }

        IServiceRequest Build(Type requestInterface)
        {
            Func<IServiceRequest> constructor;
            if (!_relations.TryGetValue(requestInterface, out constructor))
            {
                throw new ArgumentException("Svelto.ServiceLayer: no request class is related to " + requestInterface.FullName);
            }
            return constructor();
        }
    }
}
