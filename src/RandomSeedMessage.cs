internal interface RandomSeedMessage : IEventHandler<int>
{
}
