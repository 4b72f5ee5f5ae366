using System;
using System.Collections.Generic;
using UnityEngine;

internal static class HintFlagsStore
{
    private const string Key = "HintFlags";

    public static List<byte> Load()
    {
        string stored = PlayerPrefs.GetString(Key, string.Empty);
        if (string.IsNullOrEmpty(stored))
        {
            return new List<byte>();
        }
        return new List<byte>(Convert.FromBase64String(stored));
    }

    public static void Save(byte[] flags)
    {
        PlayerPrefs.SetString(Key, Convert.ToBase64String(flags));
        PlayerPrefs.Save();
    }
}
