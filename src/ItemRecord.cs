/*
 * Plain record of an id, name, level map, machine registry and placement rules; the fields stay
 * publicly writable.
 */
using System;

internal sealed class ItemRecord
{
	public int Id;

	public string Name;

	public GameObjectMap Level;

	public MachineRegistry Item;

	public PlacementRules Progress;

	public ItemRecord(int id, string name, GameObjectMap level, MachineRegistry item, PlacementRules progress)
	{
		this.Id = id;
		this.Name = name;
		this.Level = level;
		this.Item = item;
		this.Progress = progress;
	}
}
