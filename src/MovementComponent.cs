internal interface MovementComponent
{
    bool isLocal { get; }
}
