using System.IO;
using UnityEngine;

internal static class FileStorage
{
    private const string StorageFolder = "LocalStorage";
    private const string CubeConnectionsFile = "CubeConnections.dat";

    public static string GetStorageDirectory()
    {
        return Path.Combine(Application.persistentDataPath, StorageFolder);
    }

    public static string GetPath(string fileName)
    {
        return Path.Combine(GetStorageDirectory(), fileName);
    }

    public static string GetStoragePath()
    {
        return GetPath(CubeConnectionsFile);
    }
}
