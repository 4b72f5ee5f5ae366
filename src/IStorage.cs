internal interface IStorage
{
}
