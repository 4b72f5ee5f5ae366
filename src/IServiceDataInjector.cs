internal interface IServiceDataInjector
{
}
