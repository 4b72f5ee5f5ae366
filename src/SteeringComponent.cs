internal interface SteeringComponent
{
    bool activationRequested { get; set; }
}
