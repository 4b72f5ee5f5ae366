using System.Collections.Generic;
using System.IO;
using UnityEngine;

internal static class AvatarDebugSettingsSerializer
{
    public const string FileName = "debugsettings.json";

    public static bool IsDebugSettingsSet()
    {
        return File.Exists(GetPath());
    }

    public static bool TryLoadSetting(string key, out string value)
    {
        value = null;
        if (!IsDebugSettingsSet())
        {
            return false;
        }
        Dictionary<string, object> settings = MiniJSON.Json.Deserialize(File.ReadAllText(GetPath())) as Dictionary<string, object>;
        object raw;
        if (settings == null || !settings.TryGetValue(key, out raw) || raw == null)
        {
            return false;
        }
        value = raw.ToString();
        return true;
    }

    private static string GetPath()
    {
        return Path.Combine(Application.persistentDataPath, FileName);
    }
}
