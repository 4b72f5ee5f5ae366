namespace Svelto.IoC
{
    public interface IContainer
    {
        Binder<TContract> Bind<TContract>() where TContract : class;
        void BindSelf<TContract>() where TContract : class, new();
        TContract Build<TContract>() where TContract : class;
        TInstance Inject<TInstance>(TInstance instance);
    }
}
