/*
 * Per-weapon timing tables keyed by ItemDescriptor, plus the currently selected weapon.
 * RegisterItem must run once per weapon before that weapon is selected. It adds the entries with
 * Add, so registering the same descriptor twice throws, and it zeroes the timings. SelectItem
 * stamps when the previous weapon was put away. On switching back to a weapon put away earlier, it
 * lowers that weapon's primary lock time by the elapsed time, clamped at zero.
 */
using System.Collections.Generic;

sealed class WeaponGroup
{
	ItemDescriptor        _currentWeapon;
	bool _gamemodeGui;

	/// <summary>
	/// A capacity of 48 only presizes these maps; they grow beyond it.
	/// </summary>
	public Dictionary<ItemDescriptor, float> PrimaryWeaponsBlockedTiming = new Dictionary<ItemDescriptor, float>(48);
	public Dictionary<ItemDescriptor, float> AlternativeWeaponsBlockedTiming = new Dictionary<ItemDescriptor, float>(48);
	public Dictionary<ItemDescriptor, float> PrimaryWeaponsLockedTiming = new Dictionary<ItemDescriptor, float>(48);
	public Dictionary<ItemDescriptor, float> WeaponsLastTimeExtractedFromIncludedTimingReductionInCombat = new Dictionary<ItemDescriptor, float>(48);
	public Dictionary<ItemDescriptor, int> WeaponsReloadTimings = new Dictionary<ItemDescriptor, int>(48);
	public Dictionary<ItemDescriptor, Svelto.DataStructures.FasterList<Simulation.WeaponFireTimingNode>> WeaponsFireTimings = new Dictionary<ItemDescriptor, Svelto.DataStructures.FasterList<Simulation.WeaponFireTimingNode>>();
	public Dictionary<ItemDescriptor, SpawnSettings> ItemStates = new Dictionary<ItemDescriptor, SpawnSettings>();

	public WeaponGroup(bool gamemodeGui)
	{
		InjectGameModeGui(gamemodeGui);
	}

	public ItemDescriptor GetCurrentItem()
	{
		return _currentWeapon;
	}

	public void RegisterItem(ItemDescriptor equippedWeaponItemDescription, int reloadTime)
	{
		WeaponsReloadTimings.Add(equippedWeaponItemDescription, reloadTime);
		WeaponsFireTimings.Add(equippedWeaponItemDescription, new Svelto.DataStructures.FasterList<Simulation.WeaponFireTimingNode>());

		PrimaryWeaponsLockedTiming[equippedWeaponItemDescription]     = 0.0f;
		PrimaryWeaponsBlockedTiming[equippedWeaponItemDescription]     = 0.0f;
		AlternativeWeaponsBlockedTiming[equippedWeaponItemDescription] = 0.0f;

		WeaponsLastTimeExtractedFromIncludedTimingReductionInCombat[equippedWeaponItemDescription] = 0.0f;

		ItemStates.Add(equippedWeaponItemDescription, new SpawnSettings());
	}

	public void SelectItem(ItemDescriptor itemDesc)
	{
		if (_currentWeapon != null)
		{
			// The outgoing weapon is stamped with real time, so a later switch back can measure
			// how long it was put away.
			WeaponsLastTimeExtractedFromIncludedTimingReductionInCombat[_currentWeapon] = UnityEngine.Time.realtimeSinceStartup;
		}
		_currentWeapon = itemDesc;

		float lastTimeExtracted;

		// A stamp of 0, left by RegisterItem, marks a weapon never put away, so it gets no
		// reduction.
		if ( WeaponsLastTimeExtractedFromIncludedTimingReductionInCombat.TryGetValue(itemDesc, out lastTimeExtracted) &&
				(lastTimeExtracted > 0.0f) )
		{
			float rate;
			if (PrimaryWeaponsLockedTiming.TryGetValue(itemDesc, out rate))
			{
				// For example, a lock of 5 s put away at 10 s and selected at 12 s leaves 3 s;
				// selected at 20 s, the result would be -5, which is clamped to 0.
				float lockingModified = rate - (UnityEngine.Time.realtimeSinceStartup - lastTimeExtracted);
				PrimaryWeaponsLockedTiming[itemDesc]  = lockingModified > 0 ? lockingModified : 0.0f;
			}
		}
	}

	/// <summary>
	/// Returns the flag given to the constructor; no other shown code changes it.
	/// </summary>
	public bool IsActive()
	{
		return _gamemodeGui;
	}

	void InjectGameModeGui(bool gui)
	{
		_gamemodeGui = gui;
	}
}
