internal interface IFactoryRegistry
{
}
