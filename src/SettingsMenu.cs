internal sealed class SettingsMenu
{
}
