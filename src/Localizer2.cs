/*
 * Lazily created single instance that maps an id to a string-table key from LookupTable and
 * returns that key's localized text.
 */
using System.Collections.Generic;

internal sealed class Localizer2
{
    static Localizer2 instance;

    Dictionary<string, string> keys;

    public Localizer2()
    {
    }

    public static Localizer2 GetInstance()
    {
        if (instance == null)
        {
            Initialize();
        }
        return instance;
    }

    public string Localize(string abilityGuid)
    {
        string key = string.Empty;
        // TryGetValue sets key to null when the id is missing, so the string.Empty start value is
        // overwritten and an unknown id yields null.
        keys.TryGetValue(abilityGuid, out key);

        if (key != null)
        {
            return StringTableBase<StringTable>.Instance.GetString(key);
        }

        return key;
    }

    private static void Initialize()
    {
        instance = new Localizer2();
        instance.keys = LookupTable.GetLookupTable();
    }
}
