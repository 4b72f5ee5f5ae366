// Stand-in for NGUI's Localization: the current language (kept as set, remembered in PlayerPrefs, announced through onLocalize) and Get, which answers the key it was given.
using System.Collections.Generic;
using UnityEngine;

public static class Localization
{
    public delegate void OnLocalizeNotification();

    private const string LanguagePrefsKey = "Language";
    private const string DefaultLanguage = "English";

    private static readonly List<string> _knownLanguages = new List<string>();
    private static string _language;

    public static OnLocalizeNotification onLocalize;

    public static string language
    {
        get
        {
            if (string.IsNullOrEmpty(_language))
            {
                _language = PlayerPrefs.GetString(LanguagePrefsKey, DefaultLanguage);
                Remember(_language);
            }
            return _language;
        }
        set
        {
            if (string.IsNullOrEmpty(value) || value == _language)
            {
                return;
            }
            _language = value;
            Remember(value);
            PlayerPrefs.SetString(LanguagePrefsKey, value);
            onLocalize?.Invoke();
        }
    }

    public static string[] knownLanguages
    {
        get
        {
            Remember(language);
            return _knownLanguages.ToArray();
        }
    }

    public static string Get(string key)
    {
        return key;
    }

    private static void Remember(string languageName)
    {
        if (!_knownLanguages.Contains(languageName))
        {
            _knownLanguages.Add(languageName);
        }
    }

    public static class Key
    {
        public const string BattleGround_UnlockedAtLevel_FixmeToNumInLevelModel = "BattleGround_UnlockedAtLevel_FixmeToNumInLevelModel";
        public const string MergeOrSell_Message_FixmeHardToDefine = "MergeOrSell_Message_FixmeHardToDefine";
    }
}
