/// <summary>
/// Constructor registers two type pairs, each with string as third type argument.
/// </summary>
sealed class ComponentRegistrations : RegistrationBase, IRegistrationInstaller, IBootstrapper
{
    public ComponentRegistrations()
    {
        this.Register<IEventFilter, StringEventListener, string>();
        this.Register<PopupDescriptor, PopupComponent, string>();
    }
}
