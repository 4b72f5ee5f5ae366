internal interface ServiceHostContext : IRegistrationInstaller
{
}
