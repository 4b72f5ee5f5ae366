/*
 * Keeps per-cube-type tallies of a machine's parts, leaving out the chassis and cosmetic
 * categories. CountCubes builds a fresh tally and registers it for the machine and target type.
 * IncrementCounts and DecrementCounts adjust an existing tally, and IsSingleCube asks whether it
 * holds at most one part.
 */
using System.Collections.Generic;
using Svelto.DataStructures;

internal sealed class CubeTypeCounter
{
  public void CountCubes(int machineId,
                         TargetType targetType,
                         FasterList<InventoryItem> items,
                         TargetHandlerRegistry registry,
                         ParentChildIndex index)
  {
    CubeCounts counts = new CubeCounts();
    for (int i = 0; i < items.Count; i++)
    {
      InventoryItem item = items[i];
      if (!IsCounted(item.GetPartCubeData().category))
      {
        continue;
      }

      // The first time a type is seen, it gets a zero entry so the increment below has a key to
      // update.
      CubeTypeID cubeType = item.GetPartCubeData().cubeType;
      if (!counts.countsByType.ContainsKey(cubeType))
      {
        counts.countsByType[cubeType] = 0;
      }

      counts.countsByType[cubeType]++;
    }

    registry.Register(targetType, machineId, counts);
  }

  /// <summary>
  /// Neither adjuster adds keys, so every counted type in items must already be in the tally, or
  /// the indexer throws KeyNotFoundException.
  /// </summary>
  public void DecrementCounts(FasterList<InventoryItem> items, CubeCounts counts)
  {
    for (int i = 0; i < items.Count; i++)
    {
      InventoryItem item = items[i];
      if (!IsCounted(item.GetPartCubeData().category))
      {
        continue;
      }

      counts.countsByType[item.GetPartCubeData().cubeType]--;
    }
  }

  public void IncrementCounts(FasterList<InventoryItem> items, CubeCounts counts)
  {
    for (int i = 0; i < items.Count; i++)
    {
      InventoryItem item = items[i];
      if (!IsCounted(item.GetPartCubeData().category))
      {
        continue;
      }

      counts.countsByType[item.GetPartCubeData().cubeType]++;
    }
  }

  public bool IsSingleCube(CubeCounts counts)
  {
    // Stops as soon as the running sum passes 1: {A:1, B:1} returns false after B, and an empty
    // tally returns true.
    int total = 0;
    foreach (KeyValuePair<CubeTypeID, int> entry in counts.countsByType)
    {
      total += entry.Value;
      if (total > 1)
      {
        return false;
      }
    }

    return true;
  }

  private bool IsCounted(CubeCategory category)
  {
    return category != CubeCategory.Chassis && category != CubeCategory.Cosmetic;
  }

  public sealed class CubeCounts
  {
    public Dictionary<CubeTypeID, int> countsByType = new Dictionary<CubeTypeID, int>();
  }
}
