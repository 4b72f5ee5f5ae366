internal interface SpeedComponent
{
}
