/*
 * Fans an application-quit signal out to registered callbacks. After injection it creates a
 * GameObject carrying a QuitListener that points back here, and OnQuit and InvokeQuit both run
 * every added listener.
 */
using System;
using UnityEngine;

internal sealed class QuitListenerManager : IDependencyInjectable
{
	private Action _onQuit;

	public QuitListenerManager()
	{
		// Starting with NoOp keeps the delegate non-null, so invoking it with no listeners does
		// nothing instead of throwing.
		_onQuit = NoOp;
	}

	void IDependencyInjectable.OnDependenciesInjected()
	{
		QuitListener quitListener = (new GameObject(StringResolver.ResolveString(1518556204))).AddComponent<QuitListener>();
		quitListener.quitListenerManager = this;
	}

	public void OnQuit()
    {
		InvokeQuit();
    }

	public void InvokeQuit()
    {
		_onQuit();
    }

	public void AddQuitListener(Action listener)
    {
		_onQuit += listener;
    }

	public void RemoveQuitListener(Action listener)
    {
		_onQuit -= listener;
    }

	private static void NoOp()
    {
    }
}
