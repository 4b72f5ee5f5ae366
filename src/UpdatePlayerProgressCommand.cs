/*
 * Applies player progress. Inject copies the level and earned RP out of a ProgressionInput.
 * Execute then sets the player level, updates the total RP earned, and creates and runs an
 * IOperationRequest2 through the injected factory. If Inject has not run, both values are the uint
 * default of 0 when they are applied.
 */
using Svelto.Command;
using Svelto.ServiceLayer;
using Svelto.IoC;

internal sealed class UpdatePlayerProgressCommand : global::Svelto.Command.IInjectableCommandWithStruct<ProgressionInput>, global::Svelto.Command.ICommand
{
	private uint level;

	private uint rpEarned;

	private ITotalRPEarned totalRpEarned;

	private IPlayerLevel playerLevel;

	private global::DataServiceFactory requestFactory;

	public UpdatePlayerProgressCommand()
	{
	}

	[Inject]
	public ITotalRPEarned TotalRpEarned
	{
		private get
		{
			return this.totalRpEarned;
		}
		set
		{
			this.totalRpEarned = value;
		}
	}

	[Inject]
	public IPlayerLevel PlayerLevel
	{
		private get
		{
			return this.playerLevel;
		}
		set
		{
			this.playerLevel = value;
		}
	}

	[Inject]
	public DataServiceFactory RequestFactory
	{
		private get
		{
			return this.requestFactory;
		}
		set
		{
			this.requestFactory = value;
		}
	}

	public void Execute()
	{
		this.PlayerLevel.SetPlayerLevelAfterLoad(this.level);
		this.TotalRpEarned.UpdateTotalRPEarned(this.rpEarned);
		((IServiceRequestFactory)this.RequestFactory).Create<IOperationRequest2>().Execute();
	}

	/// <summary>
	/// Reads the ref input without keeping it. Only the two numbers are stored.
	/// </summary>
	public global::Svelto.Command.ICommand Inject(ref ProgressionInput input)
	{
		this.level = input.progressLevel;
		this.rpEarned = input.earnedRp;
		return this;
	}
}
