using System;
using System.Collections.Generic;
using System.Reflection;

namespace Svelto.IoC
{
    public class Container : IContainer, IInternalContainer
    {
        const BindingFlags DeclaredInstanceMembers = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly Dictionary<Type, MemberInfo[]> _injectableMembers = new Dictionary<Type, MemberInfo[]>();

        readonly Dictionary<Type, IProvider> _providers = new Dictionary<Type, IProvider>();
        readonly Dictionary<Type, object> _singletons = new Dictionary<Type, object>();

        public Container()
        {
            Bind<IContainer>().AsSingle<IContainer>(this);
        }

        public Binder<TContract> Bind<TContract>() where TContract : class
        {
            return new Binder<TContract>(this);
        }

        public void BindSelf<TContract>() where TContract : class, new()
        {
            Bind<TContract>().AsSingle<TContract>();
        }

        public TContract Build<TContract>() where TContract : class
        {
            object instance = Resolve(typeof(TContract));
            if (instance == null)
            {
                throw new InvalidOperationException("Svelto.IoC: nothing is bound to " + typeof(TContract).FullName);
            }
            return (TContract)instance;
        }

        public TInstance Inject<TInstance>(TInstance instance)
        {
            if (instance != null)
            {
                InjectDependencies(instance);
                OnInstanceInjected(instance);
            }
            return instance;
        }

        void IInternalContainer.Register<T, K>(Type type, K provider)
        {
            _providers[type] = provider;
        }

        protected virtual void OnInstanceInjected(object instance)
        {
        }

        object Resolve(Type contract)
        {
            IProvider provider;
            if (!_providers.TryGetValue(contract, out provider))
            {
                return null;
            }

            object instance;
            if (provider.single && _singletons.TryGetValue(provider.contract, out instance))
            {
                return instance;
            }

            instance = provider.Create(contract);
            if (instance == null)
            {
                return null;
            }
            if (provider.single)
            {
                _singletons[provider.contract] = instance;
            }

            InjectDependencies(instance);
            OnInstanceInjected(instance);
            return instance;
        }

        void InjectDependencies(object instance)
        {
            foreach (MemberInfo member in InjectableMembers(instance.GetType()))
            {
                PropertyInfo property = member as PropertyInfo;
                if (property != null)
                {
                    object dependency = Resolve(property.PropertyType);
                    if (dependency != null)
                    {
                        property.SetValue(instance, dependency, null);
                    }
                    continue;
                }

                FieldInfo field = (FieldInfo)member;
                object value = Resolve(field.FieldType);
                if (value != null)
                {
                    field.SetValue(instance, value);
                }
            }

            IDependencyInjectable injectable = instance as IDependencyInjectable;
            if (injectable != null)
            {
                injectable.OnDependenciesInjected();
            }
        }

        static MemberInfo[] InjectableMembers(Type type)
        {
            MemberInfo[] members;
            if (_injectableMembers.TryGetValue(type, out members))
            {
                return members;
            }

            List<MemberInfo> found = new List<MemberInfo>();
            for (Type current = type; current != null && current != typeof(object); current = current.BaseType)
            {
                foreach (PropertyInfo property in current.GetProperties(DeclaredInstanceMembers))
                {
                    if (property.CanWrite && property.GetIndexParameters().Length == 0 && property.IsDefined(typeof(InjectAttribute), true))
                    {
                        found.Add(property);
                    }
                }
                foreach (FieldInfo field in current.GetFields(DeclaredInstanceMembers))
                {
                    if (field.IsDefined(typeof(InjectAttribute), true))
                    {
                        found.Add(field);
                    }
                }
            }

            members = found.ToArray();
            _injectableMembers[type] = members;
            return members;
        }
    }
}
