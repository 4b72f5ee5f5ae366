using System;

namespace Svelto.IoC
{
    public sealed class InstanceProvider<T> : IProvider<T> where T : class
    {
        readonly T _instance;

        public InstanceProvider(T instance)
        {
            _instance = instance;
        }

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
            return _instance;
        }
    }
}
