/*
 * View with an injected PlayerRosterService model; its injection callback only defers to the base
 * class.
 */
using Svelto.IoC;

internal sealed class PlayerProfileBinder : ViewBase
{
	[Inject]
	internal PlayerRosterService Model { private get; set; }

	override public void OnDependenciesInjected()
	{
		base.OnDependenciesInjected();
	}
}
