internal interface ISaveSystem
{
}
