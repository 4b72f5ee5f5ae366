/*
 * Keeps a build-mode mirror toggle and a mirror-line offset driven by editing input, and reports
 * changes through two multicast delegates that listeners join or leave under instance-level
 * synchronization. Toggling takes effect only in build mode. On each world switch the component
 * recomputes whether it is in build mode and reports the effective mirror state. On the first
 * switch into build mode it replays the mirror state and offset saved in static fields, so a new
 * instance resumes the previous one's settings. Offsets are clamped to the editing bounds and
 * split into a whole-line index and a half-step sign before listeners receive them.
 */
using System;
using System.Runtime.CompilerServices;
using Fabric;
using Svelto.ES.Legacy;
using Svelto.IoC;
using UnityEngine;

internal sealed class MirrorModeInput : ComponentBase, IDependencyInjectable, IInputComponent, IComponent
{
	/// <summary>
	/// Both delegates start as shared static no-op handlers, so invoking them needs no null check
	/// even before any listener is added.
	/// </summary>
	public MirrorModeInput()
	{
		// Starts in build mode until the first world switch says otherwise.
		this.inBuildMode = true;
		if (MirrorModeInput.defaultStateHandler == null)
		{
			MirrorModeInput.defaultStateHandler = new Action<bool>(MirrorModeInput.IgnoreMirrorState);
		}
		this.mirrorStateChanged = MirrorModeInput.defaultStateHandler;
		if (MirrorModeInput.defaultOffsetHandler == null)
		{
			MirrorModeInput.defaultOffsetHandler = new Action<int, int>(MirrorModeInput.IgnoreMirrorOffset);
		}
		this.mirrorOffsetChanged = MirrorModeInput.defaultOffsetHandler;
	}

	static MirrorModeInput()
	{
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddMirrorStateListener(Action<bool> listener)
	{
		this.mirrorStateChanged = (Action<bool>)Delegate.Combine(this.mirrorStateChanged, listener);
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveMirrorStateListener(Action<bool> listener)
	{
		this.mirrorStateChanged = (Action<bool>)Delegate.Remove(this.mirrorStateChanged, listener);
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddMirrorOffsetListener(Action<int, int> listener)
	{
		this.mirrorOffsetChanged = (Action<int, int>)Delegate.Combine(this.mirrorOffsetChanged, listener);
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveMirrorOffsetListener(Action<int, int> listener)
	{
		this.mirrorOffsetChanged = (Action<int, int>)Delegate.Remove(this.mirrorOffsetChanged, listener);
	}

	/// <summary>
	/// Subscribes to world switches once dependencies are set; the restore flag is reset here so
	/// the saved state is replayed on the next entry into build mode.
	/// </summary>
	void IDependencyInjectable.OnDependenciesInjected()
	{
		this.WorldSwitchDispatcher.OnWorldJustSwitched += delegate(WorldSwitchMode mode)
		{
			this.inBuildMode = (mode == WorldSwitchMode.BuildMode);
			// Listeners get mirrorOn AND inBuildMode, so leaving build mode reports false while
			// mirrorOn itself is kept.
			this.mirrorStateChanged(this.mirrorOn && this.inBuildMode);
			// Replay runs once per instance. ToggleMirror flips mirrorOn from its initial false,
			// so a saved true turns it on. MoveMirrorLine adds the saved offset to the current
			// offset, which starts at 0. Both calls write the statics again, leaving them
			// unchanged.
			if (this.inBuildMode && !this.stateRestored)
			{
				if (MirrorModeInput.savedMirrorOn)
				{
					this.ToggleMirror();
				}
				if (MirrorModeInput.savedMirrorOffset != 0)
				{
					this.MoveMirrorLine(MirrorModeInput.savedMirrorOffset);
				}
				this.stateRestored = true;
			}
		};
		this.stateRestored = false;
	}

	[Inject]
	public IDispatchWorldSwitching WorldSwitchDispatcher
	{
		private get
		{
			return this.worldSwitchDispatcher;
		}
		set
		{
			this.worldSwitchDispatcher = value;
		}
	}

	[Inject]
	public BadgeEventSource EditingBounds
	{
		private get
		{
			return this.editingBounds;
		}
		set
		{
			this.editingBounds = value;
		}
	}

	public bool IsMirrorOn()
	{
		return this.mirrorOn;
	}

	public void HandleEditingInput(InputEditingData editingData)
	{
		// Toggles only when the axis reads exactly 1.
		if (this.inBuildMode && editingData[EditingInputAxis.MIRROR_MODE] == 1f)
		{
			this.ToggleMirror();
		}
		// Moving the line requires only mirrorOn; each call past ±0.5 moves one step, so a held
		// axis moves it once per call.
		if (this.mirrorOn)
		{
			if (editingData[EditingInputAxis.MOVE_MIRROR_LINE] > 0.5f)
			{
				this.MoveMirrorLine(1);
			}
			else if (editingData[EditingInputAxis.MOVE_MIRROR_LINE] < -0.5f)
			{
				this.MoveMirrorLine(-1);
			}
		}
	}

	private void ToggleMirror()
	{
		if (this.inBuildMode)
		{
			EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect));
			this.mirrorOn = !this.mirrorOn;
			this.mirrorStateChanged(this.mirrorOn && this.inBuildMode);
			MirrorModeInput.savedMirrorOn = this.mirrorOn;
		}
	}

	private void MoveMirrorLine(int step)
	{
		EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonHover));
		this.mirrorOffset += step;
		// Keeps the offset strictly inside the world width; with a world size x of 10 it stays
		// within -9..9.
		this.mirrorOffset = Mathf.Clamp(this.mirrorOffset, -this.EditingBounds.GetWorldSize().x + 1, this.EditingBounds.GetWorldSize().x - 1);
		int line;
		int halfStep;
		this.SplitOffset(this.mirrorOffset, out line, out halfStep);
		this.mirrorOffsetChanged(line, halfStep);
		MirrorModeInput.savedMirrorOffset = this.mirrorOffset;
	}

	public void GetMirrorLine(out int line, out int halfStep)
	{
		this.SplitOffset(this.mirrorOffset, out line, out halfStep);
	}

	private void SplitOffset(int offset, out int line, out int halfStep)
	{
		halfStep = 0;
		if ((this.mirrorOffset & 1) == 1)
		{
			int sign;
			if (this.mirrorOffset > 0)
			{
				sign = 1;
			}
			else
			{
				sign = -1;
			}
			halfStep = sign;
		}
		line = this.mirrorOffset / 2;
	}

	private static void IgnoreMirrorState(bool isOn)
	{
	}

	private static void IgnoreMirrorOffset(int line, int halfStep)
	{
	}

	/// <summary>
	/// The statics outlive each instance and are the source for the one-time restore on entering
	/// build mode.
	/// </summary>
	private static bool savedMirrorOn;

	private static int savedMirrorOffset;

	private bool mirrorOn;

	private bool inBuildMode;

	/// <summary>
	/// Set after the first build-mode restore so later world switches don't replay saved state on
	/// top of live state.
	/// </summary>
	private bool stateRestored;

	private int mirrorOffset;

	private Action<bool> mirrorStateChanged;

	private Action<int, int> mirrorOffsetChanged;

	private IDispatchWorldSwitching worldSwitchDispatcher;

	private BadgeEventSource editingBounds;

	/// <summary>
	/// Created lazily on first construction and shared by every instance as the starting delegate
	/// value.
	/// </summary>
	private static Action<bool> defaultStateHandler;

	private static Action<int, int> defaultOffsetHandler;
}
