/*
 * Command that takes a TargetPositionsMessage, finds the parent of the message's player id, and
 * registers the message's positions and kind under that parent id.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class AddItemsCommand : IInjectableCommand<object>
{
	TargetPositionsMessage _message;

	[Inject]
	internal ContactRegistry Inventory { private get; set; }

	[Inject]
	internal ParentChildIndex TeamRoster { private get; set; }

	public ICommand Inject (object param)
	{
		_message = param as TargetPositionsMessage;

		return this;
	}

	public void Execute()
	{
		// Nothing is registered when the position list is empty or the player id has no parent.
		if (_message.Positions.Count > 0 && TeamRoster.HasParent(TargetType.Player, _message.Id))
		{
			int parentId = TeamRoster.GetParent(TargetType.Player, _message.Id);

			Inventory.RegisterPositions(_message.Positions, parentId, _message.Kind);
		}
	}
}
