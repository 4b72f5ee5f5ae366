using System.Collections.Generic;
using System.Text.RegularExpressions;
using Rewired;

public sealed class StringTable : StringTableBase<StringTable>
{
    private static readonly Regex _actionToken = new Regex(@"\{(\w+)\}");

    public Dictionary<string, string> languages
    {
        get
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            string[] known = Localization.knownLanguages;
            if (known != null)
            {
                for (int i = 0; i < known.Length; i++)
                {
                    result[known[i]] = known[i];
                }
            }
            return result;
        }
    }

    public string GetString(string tag)
    {
        return Localization.Get(tag);
    }

    public string GetReplaceString(string tag, string searchKey, string replaceWithValue)
    {
        return GetString(tag).Replace(searchKey, replaceWithValue);
    }

    public string GetReplaceStringWithInputActionKeyMap(string tag)
    {
        return _actionToken.Replace(GetString(tag), ReplaceActionToken);
    }

    private static string ReplaceActionToken(Match match)
    {
        Player player = ReInput.players.GetPlayer(0);
        if (player == null)
        {
            return match.Value;
        }
        ActionElementMap map = player.controllers.maps.GetFirstButtonMapWithAction(match.Groups[1].Value, true);
        if (map == null)
        {
            return match.Value;
        }
        return map.elementIdentifierName.ToUpper();
    }
}
