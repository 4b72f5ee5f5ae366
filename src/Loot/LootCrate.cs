/*
 * Tracks one crate's cubes in two lists, filled through AddCube according to the premium flag.
 * GetInfoAboutCube reads both lists as one sequence: normal cubes first, then premium ones. Crates
 * are equal when their guid matches, and the hash code follows the same rule. Clone shares the
 * cube lists and the extra data with the original.
 */
using System;
using System.Collections.Generic;

namespace Loot
{
	public class LootCrate : IEquatable<LootCrate>
	{
		public LootCrate(string in_guid, CrateCategory in_crateType, CrateSource in_source, bool in_awardPremiumItems, Dictionary<int, string> in_extraData)
		{
			guid = in_guid;
			crateType = in_crateType;
			crateSource = in_source;
			awardPremiumItems = in_awardPremiumItems;
			extraData = in_extraData;
		}

		/// <summary>
		/// Only guid is compared, so crates with different cubes or categories still count as equal
		/// when their guid matches.
		/// </summary>
		public bool Equals(LootCrate other)
		{
			return other != null && guid.Equals(other.guid);
		}

		public override bool Equals(object other)
		{
			return Equals(other as LootCrate);
		}

		/// <summary>
		/// Hashing guid alone keeps this consistent with Equals, so crates with the same guid land
		/// in the same dictionary or set slot.
		/// </summary>
		public override int GetHashCode()
		{
			return guid.GetHashCode();
		}

		/// <summary>
		/// The clone receives the same list and dictionary references, so cubes later added to
		/// either crate appear in both.
		/// </summary>
		public LootCrate Clone()
		{
			return new LootCrate(guid, crateType, crateSource, awardPremiumItems, extraData) {
				normalCubes  = normalCubes,
				premiumCubes = premiumCubes
			};
		}

		public void AddCube(uint cubeId, uint quantity, CubeRarity rarity, bool isPremium)
		{
			if (isPremium == false)
			{
				normalCubes.Add(new LootCube(cubeId, quantity, rarity));
			} else
			{
				premiumCubes.Add(new LootCube(cubeId, quantity, rarity));
			}
		}

		public bool UnlockPremiumItems()
		{
			return awardPremiumItems;
		}

		/// <summary>
		/// Any value not listed falls to the default branch and gets the same name as Undefined.
		/// </summary>
		public static string GetCrateName(CrateCategory crateType)
		{
			switch (crateType)
			{
				case CrateCategory.Undefined:
					return StringTableBase<StringTable>.Instance.GetString("Loot_CubeNameUndefined");
				case CrateCategory.Rusty:
					return StringTableBase<StringTable>.Instance.GetString("Loot_CubeNameRusty");
				case CrateCategory.Bronze:
					return StringTableBase<StringTable>.Instance.GetString("Loot_CubeNameBronze");
				case CrateCategory.Silver:
					return StringTableBase<StringTable>.Instance.GetString("Loot_CubeNameSilver");
				case CrateCategory.Gold:
					return StringTableBase<StringTable>.Instance.GetString("Loot_CubeNameGold");
				case CrateCategory.Diamond:
					return StringTableBase<StringTable>.Instance.GetString("Loot_CubeNameDiamond");
				case CrateCategory.Protonium:
					return StringTableBase<StringTable>.Instance.GetString("Loot_CubeNameProtonium");
				default:
					return StringTableBase<StringTable>.Instance.GetString("Loot_CubeNameUndefined");
			}
		}

		public void GetInfoAboutCube(int cubeIndex, ref LootCrateCubeInfo cubeInfo)
		{
			var isPremium = false;
			var normalCubeCount = normalCubes.Count;
			uint cubeID = 0;
			uint cubeBatchQuantity = 0;
			var cubeRarity = CubeRarity.Undefined;
			// For example, with 3 normal cubes, index 2 reads normalCubes[2], while index 4 reads
			// premiumCubes[1] and is flagged premium.
			if (cubeIndex < normalCubeCount)
			{
				cubeID = normalCubes[cubeIndex].cubeId;
				cubeBatchQuantity = normalCubes[cubeIndex].numberCubes;
				cubeRarity = normalCubes[cubeIndex].rarity;
			} else
			{
				var premiumIndex = cubeIndex - normalCubeCount;
				isPremium = true;
				cubeID = premiumCubes[premiumIndex].cubeId;
				cubeBatchQuantity = premiumCubes[premiumIndex].numberCubes;
				cubeRarity = premiumCubes[premiumIndex].rarity;
			}
			// All four fields are written into the caller's struct through the ref parameter.
			cubeInfo.cubeID = cubeID;
			cubeInfo.isPremium = isPremium;
			cubeInfo.rarity = cubeRarity;
			cubeInfo.cubeBatchQuantity = cubeBatchQuantity;
		}

		public struct LootCrateCubeInfo
		{
			public bool isPremium;
			public uint cubeID;
			public CubeRarity rarity;
			public uint cubeBatchQuantity;
		}

		public string            guid;
		public CrateCategory     crateType;
		public CrateSource       crateSource;
		public bool              awardPremiumItems;
		public Dictionary<int, string> extraData;
		public List<LootCube> normalCubes  = new List<LootCube>();
		public List<LootCube> premiumCubes = new List<LootCube>();
	}
}
