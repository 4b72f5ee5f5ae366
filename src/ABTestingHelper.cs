/*
 * Stores A/B test info set by SetTestInfo and exposes its group number, its active test name and a
 * name for the group.
 */
using ABTesting;

internal static class ABTestingHelper
{
	private static ABTesting.TestInfo _testInfo;

	private static readonly string[] TestGroupNames = new string[4]
	{
		StringResolver.ResolveString(1518572220),
		StringResolver.ResolveString(1518572196),
		StringResolver.ResolveString(1518572204),
		StringResolver.ResolveString(1518572180)
	};

	internal static int GetTestGroup()
	{
		return _testInfo.TestGroup;
	}

	internal static string GetTestGroupName()
	{
		int num = GetTestGroup();
		// Only groups 0 to 3 map to a name; any other number throws IndexOutOfRangeException.
		return TestGroupNames[num];
	}

	internal static string GetActiveTestName()
	{
		return _testInfo.ActiveTestName;
	}

	internal static void SetTestInfo(TestInfo testInfo)
	{
		_testInfo = testInfo;
	}
}
