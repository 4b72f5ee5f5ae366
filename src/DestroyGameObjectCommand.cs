/*
 * Destroys the scene object whose name is a resolved prefix followed by the injected data's
 * transformCode, and does nothing when no object has that name.
 */
using UnityEngine;

internal sealed class DestroyGameObjectCommand : global::Svelto.Command.IInjectableCommand<object>, global::Svelto.Command.Dispatcher.IInjectableCommand, global::Svelto.Command.ICommand
{
	private ByteValueSerializer data;

	public DestroyGameObjectCommand()
	{
	}

	public global::Svelto.Command.ICommand Inject(object dependency)
	{
		// The `as` cast leaves data null for any other dependency type, so Execute needs a
		// ByteValueSerializer here.
		this.data = dependency as ByteValueSerializer;
		return this;
	}

	public void Execute()
	{
		GameObject gameObject = GameObject.Find(StringResolver.ResolveString(1518590877) + this.data.transformCode);
		if (gameObject != null)
		{
			Object.Destroy(gameObject.gameObject);
		}
	}
}
