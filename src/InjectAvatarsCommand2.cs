/*
 * After the base atlas update runs, injects the multiplayer avatars and then sets them up through
 * the registrar, in that order.
 */
using Svelto.IoC;

sealed class InjectAvatarsCommand2 : AtlasUpdateCommand
{
	[Inject]
	internal AvatarInjectorService AvatarInjector { private get; set; }

	[Inject]
	internal AvatarRegistrarService AvatarRegistrar { private get; set; }

	public override void Execute()
	{
		base.Execute();

		AvatarInjector.InjectMultiplayerAvatars(withAvatarsGO, multiplayerAvatarsGO);

		AvatarRegistrar.SetUpMultiplayerAvatars(withAvatarsGO, multiplayerAvatarsGO);
	}
}
