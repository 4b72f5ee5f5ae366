internal interface GameSystemBase
{
}
