namespace Svelto.IoC
{
    public sealed class Binder<TContract> where TContract : class
    {
        readonly IInternalContainer _container;

        public Binder(IInternalContainer container)
        {
            _container = container;
        }

        public void AsSingle<TImplementation>() where TImplementation : class, TContract, new()
        {
            _container.Register<TImplementation, StandardProvider<TImplementation>>(typeof(TContract), new StandardProvider<TImplementation>());
        }

        public void AsSingle<TImplementation>(TImplementation instance) where TImplementation : class, TContract
        {
            _container.Register<TImplementation, InstanceProvider<TImplementation>>(typeof(TContract), new InstanceProvider<TImplementation>(instance));
        }
    }
}
