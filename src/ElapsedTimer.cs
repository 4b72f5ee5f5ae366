/*
 * Measures seconds since Restart; startTime is static, so all instances share one clock.
 */
using System;

internal class ElapsedTimer
{
	public float ElapsedSeconds()
	{
		return (float)(DateTime.UtcNow - ElapsedTimer.startTime).TotalSeconds;
	}

	public void Restart()
	{
		ElapsedTimer.startTime = DateTime.UtcNow;
	}

	private static DateTime startTime = DateTime.MinValue;
}
