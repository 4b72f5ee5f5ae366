using System;

namespace Svelto.IoC
{
    public sealed class StandardProvider<T> : IProvider<T> where T : class, new()
    {
        public Type contract
        {
            get { return typeof(T); }
        }

        public bool single
        {
            get { return true; }
        }

        public object Create(Type containerContract)
        {
            return new T();
        }
    }
}
