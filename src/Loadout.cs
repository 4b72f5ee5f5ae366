/*
 * Holds a list of machine IDs and three float values, all set only by the two constructors through
 * private setters. The int[] constructor wraps each ID in a MachineIdHolder, and the copy
 * constructor takes another Loadout's values.
 */
using System.Collections.Generic;
using UnityEngine;

internal sealed class Loadout
{
	private List<MachineIdHolder> idsToFilter;

	private float durationMinutes;

	private float durationSeconds;

	private float delayMinutes;

	public Loadout(int[] idsToFilter, float durationMinutes, float durationSeconds, float delayMinutes)
	{
		// The capacity matches the array length, and a null array throws on Length before any
		// field is set.
		List<MachineIdHolder> list = new List<MachineIdHolder>(idsToFilter.Length);
		for (int i = 0; i < idsToFilter.Length; i++)
		{
			list.Add(new MachineIdHolder(idsToFilter[i]));
		}
		this.setIdsToFilter(list);
		this.setDurationMinutes(durationMinutes);
		this.setDurationSeconds(durationSeconds);
		this.setDelayMinutes(delayMinutes);
	}

	public Loadout(Loadout original)
	{
		// The copy gets its own list, so adding or removing IDs on one Loadout does not change the
		// other.
		this.setIdsToFilter(new List<MachineIdHolder>(original.GetItems()));
		this.setDurationMinutes(original.GetPrimaryValue());
		this.setDurationSeconds(original.GetSecondaryValue());
		this.setDelayMinutes(original.GetTertiaryValue());
	}

	private void setIdsToFilter(List<MachineIdHolder> idsToFilter)
	{
		this.idsToFilter = idsToFilter;
	}

	/// <summary>
	/// Returns the internal list itself, so a caller's edits change this Loadout.
	/// </summary>
	public List<MachineIdHolder> GetItems()
	{
		return this.idsToFilter;
	}

	private void setDurationMinutes(float durationMinutes)
	{
		this.durationMinutes = durationMinutes;
	}

	public float GetPrimaryValue()
	{
		return this.durationMinutes;
	}

	private void setDurationSeconds(float durationSeconds)
	{
		this.durationSeconds = durationSeconds;
	}

	public float GetSecondaryValue()
	{
		return this.durationSeconds;
	}

	private void setDelayMinutes(float delayMinutes)
	{
		this.delayMinutes = delayMinutes;
	}

	public float GetTertiaryValue()
	{
		return this.delayMinutes;
	}
}
