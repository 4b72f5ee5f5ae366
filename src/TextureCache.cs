/*
 * Starts DownloadAndCachePatchlist as a task on the shared TaskRunner, with the callback given at
 * construction. Cached files sit under persistentDataPath plus a resolved suffix, and
 * DeleteUnusedFiles removes any cached file whose name is not in _bundleNames.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal sealed partial class TextureCache
{
    private static Action<Texture2D> s_callback;
    private Action<Texture2D> _callback = (Texture2D texture) => { return; };
    private string _baseBundleUrl = StringResolver.ResolveString(1518595156);
    private List<string> _bundleNames = new List<string>();

    public TextureCache(Action<Texture2D> callback)
    {
        _callback = callback;
    }

    public void StartDownload()
    {
        TaskRunner.Instance.Run(DownloadAndCachePatchlist(), false);
    }

    void DeleteUnusedFiles(string[] existingFiles)
    {
        for (int i = 0; i < existingFiles.Length; i++)
        {
            string bundleName = System.IO.Path.GetFileName(existingFiles[i]);

            // Matching is by file name alone and is case-sensitive, so a listed name in a
            // different case still gets deleted.
            if (_bundleNames.Contains(bundleName) == false)
                System.IO.File.Delete(existingFiles[i]);
        }
    }

    string GetCacheDirectory()
    {
        // Plain concatenation with no separator added, so the resolved suffix must start with one.
        return Application.persistentDataPath + _baseBundleUrl;
    }
}
