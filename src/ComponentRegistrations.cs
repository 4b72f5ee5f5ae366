sealed class ComponentRegistrations : RegistrationBase, IRegistrationInstaller, IBootstrapper
{
    public ComponentRegistrations()
    {
        this.lzv<IEventFilter, StringEventListener, string>();
        this.lzv<PopupDescriptor, PopupComponent, string>();
    }
}
