using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

internal static class StorageReader
{
    public const string FileName = "clientconfig.json";

    private static Dictionary<string, object> _settings;

    public static IEnumerator LoadAndWaitForCompletion(Action onLoaded)
    {
        if (_settings == null)
        {
            _settings = Load();
            yield return null;
        }
        onLoaded();
    }

    public static bool TryGetValue<T>(string key, out T value)
    {
        if (_settings == null)
        {
            _settings = Load();
        }
        object raw;
        if (key != null && _settings.TryGetValue(key, out raw) && raw != null)
        {
            if (raw is T)
            {
                value = (T)raw;
                return true;
            }
            if (raw is IConvertible)
            {
                try
                {
                    value = (T)Convert.ChangeType(raw, typeof(T), CultureInfo.InvariantCulture);
                    return true;
                }
                catch (Exception exception) when (exception is InvalidCastException || exception is FormatException || exception is OverflowException)
                {
                    Utility.Console.LogWarning("StorageReader: setting " + key + " is not a " + typeof(T).Name);
                }
            }
        }
        value = default(T);
        return false;
    }

    private static Dictionary<string, object> Load()
    {
        string path = Path.Combine(Application.dataPath, FileName);
        if (File.Exists(path))
        {
            Dictionary<string, object> settings = MiniJSON.Json.Deserialize(File.ReadAllText(path)) as Dictionary<string, object>;
            if (settings != null)
            {
                return settings;
            }
            Utility.Console.LogError("StorageReader: " + path + " does not hold a JSON object");
        }
        return new Dictionary<string, object>();
    }
}
