/*
 * Serializable pairing of a hash string with a file size.
 */
using System;

[Serializable]
public struct HashInfo
{
    public HashInfo(string name, int size)
    {
        hash = name;
        fileSize = size;
    }
    public string hash;
    public int fileSize;
}
