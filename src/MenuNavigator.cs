internal sealed class MenuNavigator
{
}
