internal sealed class RobotSpawner
{
}
