/*
 * Pauses by setting Unity's time scale near zero rather than to zero, unless aim lock is on.
 */
using UnityEngine;

internal sealed class TimeScaleController2 : GameSystemBase
{
	public void ApplyPause(bool paused)
	{
		if (!GameModeProvider.IsAimLocked())
		{
			if (paused)
			{
				Time.timeScale = 1e-05f;
			}
			else
			{
				Time.timeScale = 1f;
			}
		}
	}
}
