/*
 * Multicast notifier for events with two float arguments. The delegate starts as a private no-op,
 * so Notify can invoke it without a null check even when no handler was added.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class FloatPairNotifier
{
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddHandler(Action<float, float> handler)
	{
		this.handlers += handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveHandler(Action<float, float> handler)
	{
		this.handlers -= handler;
	}

	public void Notify(float first, float second)
	{
		this.handlers(first, second);
	}

	private static void IgnoreNotification(float first, float second)
	{
	}

	private Action<float, float> handlers = FloatPairNotifier.IgnoreNotification;
}
