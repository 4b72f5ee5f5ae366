/*
 * Registers a provider K, constrained to IProvider of T, against a given Type.
 */
using System;

namespace Svelto.IoC
{
    public interface IInternalContainer
    {
        void Register<T, K>(Type type, K provider) where K : IProvider<T>;
    }
}
