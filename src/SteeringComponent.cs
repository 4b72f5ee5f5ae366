internal interface SteeringComponent
{
}
