using Svelto.DataStructures;

internal static class ConfigurationHub
{
    public static ReadOnlyDictionary<string, AvatarInfo> avatarInfos;
}
