/*
 * Value record that pairs a cube name with its rarity and count.
 */
namespace Mothership
{
	public struct SunkCube
	{
		public string name;

		public uint count;

		public Loot.CubeRarity rarity;

		public SunkCube(uint _count, Loot.CubeRarity _rarity, string _name)
		{
			count = _count;
			rarity = _rarity;
			name = _name;
		}
	}
}
