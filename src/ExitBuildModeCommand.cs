/*
 * Command that leaves build mode through the injected BuildModeService, then switches the game
 * mode provider to the menu, passing true.
 */
using Svelto.IoC;

internal sealed class ExitBuildModeCommand : Svelto.Command.ICommand
{
	[Inject]
	public BuildModeService BuildModeService
	{
		private get
		{
			return this._buildModeService;
		}
		set
		{
			this._buildModeService = value;
		}
	}

	[Inject]
	public GameModeProvider MenuService
	{
		private get
		{
			return this._menuService;
		}
		set
		{
			this._menuService = value;
		}
	}

	public void Execute()
	{
		this.BuildModeService.ExitBuildMode();
		this.MenuService.SwitchToMenu(true);
	}

	private BuildModeService _buildModeService;

	private GameModeProvider _menuService;
}
