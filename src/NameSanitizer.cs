/*
 * Returns false if the username contains either of two resolved strings, ends with a third, or
 * starts with that third while using only one distinct character. Otherwise it removes two more
 * resolved strings from the ref argument and returns true.
 */
using System.Linq;

static class NameSanitizer
{
    public static bool TryCleanName(ref string username)
    {
        if (
            StringUtil.ContainsAny(username, new string[] { StringResolver.ResolveString(1518546456), StringResolver.ResolveString(1518581033) })
            || (
                username.StartsWith(StringResolver.ResolveString(1518575569))
                && username.Distinct().Count() == 1
            )
            || (
                username.EndsWith(StringResolver.ResolveString(1518575569))
            )
        )
        {
            return false;
        }

        username = username.Replace(StringResolver.ResolveString(1518546432), string.Empty);
        username = username.Replace(StringResolver.ResolveString(1518549660), string.Empty);

        return true;
    }
}
