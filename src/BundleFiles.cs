/*
 * Holds a public string-to-bytes map; Files stays null until assigned.
 */
using System.Collections.Generic;

internal sealed class BundleFiles
{
    public IDictionary<string, byte[]> Files;

    public BundleFiles()
    {
    }
}
