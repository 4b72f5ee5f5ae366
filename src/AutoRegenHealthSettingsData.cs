internal sealed class AutoRegenHealthSettingsData
{
}
