using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

internal sealed class ParticleBank
{
    private const string WordListPath = "ProfanityFilter";

    private readonly List<string> _blockedWords = new List<string>();
    private readonly HashSet<string> _allowedNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
    private bool _loaded;

    public bool IsLoaded()
    {
        if (!_loaded)
        {
            LoadWordList();
        }
        return _loaded;
    }

    public void AllowName(string name)
    {
        if (!string.IsNullOrEmpty(name))
        {
            _allowedNames.Add(name);
        }
    }

    public string Decorate(string text)
    {
        if (string.IsNullOrEmpty(text) || _allowedNames.Contains(text))
        {
            return text;
        }
        IsLoaded();
        string result = text;
        for (int i = 0; i < _blockedWords.Count; i++)
        {
            result = Mask(result, _blockedWords[i]);
        }
        return result;
    }

    private void LoadWordList()
    {
        TextAsset asset = Resources.Load(WordListPath) as TextAsset;
        if (asset != null && !string.IsNullOrEmpty(asset.text))
        {
            string[] lines = asset.text.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < lines.Length; i++)
            {
                string word = lines[i].Trim();
                if (word.Length > 0)
                {
                    _blockedWords.Add(word);
                }
            }
        }
        _loaded = true;
    }

    private static string Mask(string text, string word)
    {
        StringBuilder builder = null;
        int start = 0;
        int index = text.IndexOf(word, StringComparison.OrdinalIgnoreCase);
        while (index >= 0)
        {
            if (builder == null)
            {
                builder = new StringBuilder(text.Length);
            }
            builder.Append(text, start, index - start);
            builder.Append('*', word.Length);
            start = index + word.Length;
            index = text.IndexOf(word, start, StringComparison.OrdinalIgnoreCase);
        }
        if (builder == null)
        {
            return text;
        }
        builder.Append(text, start, text.Length - start);
        return builder.ToString();
    }
}
