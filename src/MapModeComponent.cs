/*
 * Map-mode switcher whose SwitchMode invokes every OnSwitch subscriber with the new mode; add and
 * remove are synchronized on the instance.
 */
using System;
using System.Runtime.CompilerServices;

public class MapModeComponent : MapModeController, IInputComponent, Svelto.ES.Legacy.IComponent
{
	public MapModeComponent()
	{
		if (_emptyActionCache == null)
			_emptyActionCache = EmptyMethod;
		// Starting from a shared no-op delegate keeps _internalAction non-null, even after every
		// subscriber is removed, so SwitchMode needs no null check.
		_internalAction = _emptyActionCache;
	}

	public event Action<MMode> OnSwitch
	{
		[MethodImpl(MethodImplOptions.Synchronized)]
		add
		{
			_internalAction = (Action<MMode>)Delegate.Combine(_internalAction, value);
		}
		
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove
		{
			_internalAction = (Action<MMode>)Delegate.Remove(_internalAction, value);
		}
	}

	public void SwitchMode(MMode mode)
	{
		_internalAction(mode);
	}

	private static void EmptyMethod(MMode value)
	{
	}

	private MMode _modeState;
	private Action<MMode> _internalAction;
	static Action<MMode> _emptyActionCache;
}
