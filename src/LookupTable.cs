/*
 * Holds a static string-to-string dictionary built from resolved string pairs when the class is
 * first used, and hands it out through GetLookupTable.
 */
using System.Collections.Generic;

internal static class LookupTable
{
	static Dictionary<string, string> enUsdic = new Dictionary<string, string>()
	{
		{ StringResolver.ResolveString(1518515100), StringResolver.ResolveString(1518515087) },
		{ StringResolver.ResolveString(1518515041), StringResolver.ResolveString(1518515035) },
		{ StringResolver.ResolveString(1518515005), StringResolver.ResolveString(1518514985) },
		{ StringResolver.ResolveString(1518514975), StringResolver.ResolveString(1518514416) },
		{ StringResolver.ResolveString(1518514411), StringResolver.ResolveString(1518514375) },
		{ StringResolver.ResolveString(1518514353), StringResolver.ResolveString(1518514346) },
		{ StringResolver.ResolveString(1518514315), StringResolver.ResolveString(1518597004) },
		{ StringResolver.ResolveString(1518514279), StringResolver.ResolveString(1518514264) },
	};

	/// <summary>
	/// Returns the shared instance rather than a copy, so any change a caller makes is seen by
	/// every later caller.
	/// </summary>
	public static Dictionary<string, string> GetLookupTable()
	{
		return enUsdic;
	}
}
