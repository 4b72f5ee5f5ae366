internal interface IBootstrapper : IRegistrationInstaller
{
}
