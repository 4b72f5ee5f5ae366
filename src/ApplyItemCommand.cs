/// <summary>
/// Forwards a pair of floats to ItemService.SetAppliedValue. Inject stores the FloatPairData
/// argument, and Execute, which must run after it, passes FirstValue and then SecondValue.
/// </summary>
internal sealed class ApplyItemCommand : global::Svelto.Command.IInjectableCommand<object>, global::Svelto.Command.Dispatcher.IInjectableCommand, global::Svelto.Command.ICommand
{
	private global::FloatPairData itemData;

	private global::ItemService itemService;

	[global::Svelto.IoC.Inject]
	public global::ItemService ItemService
	{
		private get
		{
			return this.itemService;
		}
		set
		{
			this.itemService = value;
		}
	}

	public global::Svelto.Command.ICommand Inject(object obj)
	{
		this.itemData = (obj as global::FloatPairData);
		return this;
	}

	public void Execute()
	{
		this.ItemService.SetAppliedValue(this.itemData.FirstValue, this.itemData.SecondValue);
	}
}
