/// <summary>
/// Command given an object that it casts to CommandPayload. On Execute it raises the target
/// resolver with the payload's owner id when that id is zero or more. It then asks the effect
/// spawner for a drop effect at the payload's position and rotation, passing the owner id even when
/// negative.
/// </summary>
internal sealed class ItemDropCommand : global::Svelto.Command.IInjectableCommand<object>, global::Svelto.Command.Dispatcher.IInjectableCommand, global::Svelto.Command.ICommand
{
	[global::Svelto.IoC.Inject]
	internal global::EffectSpawner EffectSpawner
	{
		get
		{
			return this.effectSpawner;
		}
		set
		{
			this.effectSpawner = value;
		}
	}

	[global::Svelto.IoC.Inject]
	internal global::IntEventHolder TargetResolver
	{
		private get
		{
			return this.targetResolver;
		}
		set
		{
			this.targetResolver = value;
		}
	}

	public global::Svelto.Command.ICommand Inject(object payload)
	{
		this.payload = (payload as global::CommandPayload);
		return this;
	}

	public void Execute()
	{
		if (this.payload.GetOwnerId() >= 0)
		{
			this.TargetResolver.Raise(this.payload.GetOwnerId());
		}
		this.EffectSpawner.SpawnDropEffect(this.payload.GetPosition(), this.payload.GetRotation(), this.payload.GetOwnerId());
	}

	private global::CommandPayload payload;

	private global::EffectSpawner effectSpawner;

	private global::IntEventHolder targetResolver;
}
