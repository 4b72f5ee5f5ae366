using System;
using System.Collections;
using System.IO;
using UnityEngine;

internal sealed partial class TextureCache
{
    private const string PatchlistName = "patchlist.txt";

    private IEnumerator DownloadAndCachePatchlist()
    {
        WWW patchlist = new WWW(_baseBundleUrl + PatchlistName);
        while (!patchlist.isDone)
        {
            yield return null;
        }
        if (!string.IsNullOrEmpty(patchlist.error))
        {
            Debug.LogWarning(patchlist.error);
            yield break;
        }

        _bundleNames.Clear();
        string[] lines = patchlist.text.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < lines.Length; i++)
        {
            string name = lines[i].Trim();
            if (name.Length > 0)
            {
                _bundleNames.Add(name);
            }
        }

        string directory = GetCacheDirectory();
        if (!Directory.Exists(directory))
        {
            Directory.CreateDirectory(directory);
        }
        DeleteUnusedFiles(Directory.GetFiles(directory));

        for (int i = 0; i < _bundleNames.Count; i++)
        {
            string path = Path.Combine(directory, _bundleNames[i]);
            byte[] data;
            if (File.Exists(path))
            {
                data = File.ReadAllBytes(path);
            }
            else
            {
                WWW download = new WWW(_baseBundleUrl + _bundleNames[i]);
                while (!download.isDone)
                {
                    yield return null;
                }
                if (!string.IsNullOrEmpty(download.error))
                {
                    Debug.LogWarning(download.error);
                    continue;
                }
                data = download.bytes;
                File.WriteAllBytes(path, data);
            }
            Texture2D texture = new Texture2D(2, 2, TextureFormat.ARGB32, false);
            if (texture.LoadImage(data))
            {
                _callback(texture);
            }
        }
    }
}
