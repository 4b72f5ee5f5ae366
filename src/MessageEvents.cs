/*
 * Holds eight listener lists for a messaging lifecycle: message, start, stop, progress, pause,
 * resume, finish and error. Each list has a matching add method, remove method and Raise method.
 * The add and remove methods are Synchronized, so they lock on this instance and concurrent
 * subscriptions do not overwrite each other. The Raise methods take no lock. Each one invokes its
 * current listeners in subscription order and does nothing when there are none.
 */
using System.Runtime.CompilerServices;
using System;

internal sealed class MessageEvents
{
	/// <summary>
	/// Receives one RobotPreviewData per RaiseMessage call.
	/// </summary>
	private System.Action<RobotPreviewData> onMessage;

	private System.Action onStart;

	private System.Action onStop;

	/// <summary>
	/// Receives a RobotShopItem per RaiseProgress call.
	/// </summary>
	private System.Action<RobotShopItem> onProgress;

	private System.Action onPause;

	private System.Action onResume;

	private System.Action onFinish;

	/// <summary>
	/// Receives the text passed to RaiseError.
	/// </summary>
	private System.Action<string> onError;

	public MessageEvents()
	{
	}

	[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.Synchronized)]
	public void AddMessageListener(System.Action<RobotPreviewData> listener)
	{
		// Adding the same listener twice makes it run twice per raise.
		this.onMessage += listener;
	}

	[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveMessageListener(System.Action<RobotPreviewData> listener)
	{
		// Removes the last matching subscription. Removing a listener that was never added leaves
		// the list unchanged.
		this.onMessage -= listener;
	}

	[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.Synchronized)]
	public void AddStartListener(System.Action listener)
	{
		this.onStart += listener;
	}

	[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveStartListener(System.Action listener)
	{
		this.onStart -= listener;
	}

	[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.Synchronized)]
	public void AddStopListener(System.Action listener)
	{
		this.onStop += listener;
	}

	[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveStopListener(System.Action listener)
	{
		this.onStop -= listener;
	}

	[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.Synchronized)]
	public void AddProgressListener(System.Action<RobotShopItem> listener)
	{
		this.onProgress += listener;
	}

	[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveProgressListener(System.Action<RobotShopItem> listener)
	{
		this.onProgress -= listener;
	}

	[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.Synchronized)]
	public void AddPauseListener(System.Action listener)
	{
		this.onPause += listener;
	}

	[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.Synchronized)]
	public void RemovePauseListener(System.Action listener)
	{
		this.onPause -= listener;
	}

	[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.Synchronized)]
	public void AddResumeListener(System.Action listener)
	{
		this.onResume += listener;
	}

	[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveResumeListener(System.Action listener)
	{
		this.onResume -= listener;
	}

	[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.Synchronized)]
	public void AddFinishListener(System.Action listener)
	{
		this.onFinish += listener;
	}

	[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveFinishListener(System.Action listener)
	{
		this.onFinish -= listener;
	}

	[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.Synchronized)]
	public void AddErrorListener(System.Action<string> listener)
	{
		this.onError += listener;
	}

	[System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveErrorListener(System.Action<string> listener)
	{
		this.onError -= listener;
	}

	public void RaiseMessage(byte[] data, byte[] extra, string text, int code)
	{
		// All listeners receive the same RobotPreviewData instance built from the four arguments.
		if (this.onMessage != null)
		{
			this.onMessage(new RobotPreviewData(data, extra, text, code));
		}
	}

	public void RaiseStart()
	{
		if (this.onStart != null)
		{
			this.onStart();
		}
	}

	public void RaiseStop()
	{
		if (this.onStop != null)
		{
			this.onStop();
		}
	}

	public void RaiseProgress(RobotShopItem item)
	{
		if (this.onProgress != null)
		{
			this.onProgress(item);
		}
	}

	public void RaisePause()
	{
		if (this.onPause != null)
		{
			this.onPause();
		}
	}

	public void RaiseFinish()
	{
		if (this.onFinish != null)
		{
			this.onFinish();
		}
	}

	public void RaiseResume()
	{
		if (this.onResume != null)
		{
			this.onResume();
		}
	}

	public void RaiseError(string message)
	{
		if (this.onError != null)
		{
			this.onError(message);
		}
	}
}
