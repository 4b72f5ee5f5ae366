namespace Loot
{
	/// <summary>
	/// Enum to denote serverside "loot" data that doesn't
	/// go into the shop, but is used to customise the crate opening experience.
	/// </summary>
	public enum LootExtraData
	{
		SinglePlayerKills,
		DailyCrateTomorrow,
		RebateMessageStringKey
	}
}
