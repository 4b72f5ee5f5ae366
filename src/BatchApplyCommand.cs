/*
 * Applies a batch of level settings. Execute walks each group in the injected BatchContainer and
 * each entry in a group, and passes the group's start level with the entry's rank id and tier to
 * the applier's SetLevel.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class BatchApplyCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand
{
	private BatchContainer _container;
	private AvatarRegistrarService _applier;

	[Inject]
	public AvatarRegistrarService Applier
	{
		get
		{
			return this._applier;
		}

		set
		{
			this._applier = value;
		}
	}

	public ICommand Inject(object value)
	{
		// A value that is not a BatchContainer leaves _container null, and Execute then throws.
		_container = (value as BatchContainer);

		return this;
	}

  public void Execute()
  {
    for (int i = 0; i < _container.GetLevelsToLoad().Count; i++)
    {
		ItemGroup levelUpDataCommand = _container.GetLevelsToLoad()[i];
		for (int j = 0; j < levelUpDataCommand.GetLevels().Count; j++)
		{
		  ItemEntry2 levelUp = levelUpDataCommand.GetLevels()[j];
		  this.Applier.SetLevel(levelUpDataCommand.GetStartLevel(), levelUp.GetRankId(), levelUp.GetTier());
		}
    }
  }
}
