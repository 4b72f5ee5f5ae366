/// <summary>
/// Compares two int arrays element by element: the same reference, including both null, counts as
/// equal, while exactly one null or differing lengths does not.
/// </summary>
internal static class ArrayComparer
{
	public static bool ArraysEqual(int[] arrayA, int[] arrayB)
	{
		if (arrayA == arrayB)
		{
			return true;
		}
		if (arrayA == null || arrayB == null)
		{
			return false;
		}
		if (arrayA.Length != arrayB.Length)
		{
			return false;
		}
		for (int i = 0; i < arrayA.Length; i++)
		{
			if (arrayA[i] != arrayB[i])
			{
				return false;
			}
		}
		return true;
	}
}
