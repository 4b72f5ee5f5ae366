internal interface IVolumeControl : IRegistrationInstaller
{
}
