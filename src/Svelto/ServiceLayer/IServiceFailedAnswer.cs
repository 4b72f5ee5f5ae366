/*
 * Holds the failed callback, which takes a ServiceBehaviour argument.
 */
using System;

namespace Svelto.ServiceLayer
{
    public interface IServiceFailedAnswer
    {
        Action<ServiceBehaviour> failed { get; }
    }
}
