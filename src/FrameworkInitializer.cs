/// <summary>
/// Framework hook whose initialization callback is overridden to do nothing.
/// </summary>
internal sealed class FrameworkInitializer : FrameworkHookBase
{
	public override void OnFrameworkInitialized()
	{
	}
}
