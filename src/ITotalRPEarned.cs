/*
 * Contract to set a uint total or change it by a signed amount, with callbacks for load and
 * change.
 */
using System;

public interface ITotalRPEarned
{
	void UpdateTotalRPEarned (uint totalRPEarned);

	void OnTotalRPEarnedLoaded (Action<uint> onLoadedCallback);

	void OnTotalRPEarnedChanged (Action<uint> onTotalRPEarnedChanged);

	void ChangeTotalRPEarned (int changeBy);
}
