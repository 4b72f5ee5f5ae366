internal interface InputComponent
{
    float activeDuration { get; }
}
