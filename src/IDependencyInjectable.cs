/// <summary>
/// Called after dependencies have been injected into the implementer.
/// </summary>
internal interface IDependencyInjectable
{
    void OnDependenciesInjected();
}
