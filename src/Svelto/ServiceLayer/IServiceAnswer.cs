/*
 * Adds a success callback, plain or typed, to the failed callback inherited from
 * IServiceFailedAnswer.
 */
using System;

namespace Svelto.ServiceLayer
{
    public interface IServiceAnswer : IServiceFailedAnswer
    {
        Action succeed { get; }
    }

    public interface IServiceAnswer<Success> : IServiceFailedAnswer
    {
        Action<Success> succeed { get; }
    }
}
