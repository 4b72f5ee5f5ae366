internal interface SpeedComponent
{
    float activationTime { get; set; }
}
