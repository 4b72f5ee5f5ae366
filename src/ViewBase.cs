internal abstract class ViewBase : IDependencyInjectable
{
    public virtual void OnDependenciesInjected()
    {
    }
}
