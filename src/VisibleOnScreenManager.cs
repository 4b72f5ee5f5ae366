internal sealed class VisibleOnScreenManager
{
}
