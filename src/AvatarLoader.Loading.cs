using System.Collections.Generic;
using Svelto.DataStructures;
using UnityEngine;

internal sealed partial class AvatarLoader
{
    void OnAvatarsLoaded(ReadOnlyDictionary<string, AvatarInfo> avatars)
    {
        List<Texture2D> textures = new List<Texture2D>(avatars.Count);
        List<string> names = new List<string>(avatars.Count);
        foreach (KeyValuePair<string, AvatarInfo> entry in avatars)
        {
            names.Add(entry.Key);
            textures.Add(AvatarTexture(entry.Value));
        }

        AvatarAtlasBuilder.BuildAtlas(textures.ToArray(), names.ToArray(), out _avatarAtlas, out _avatarRects);

        Avatars.Build<InjectAvatarsCommand2>().SetAtlas(_avatarAtlas, _avatarRects).Execute();
    }

    Texture2D AvatarTexture(AvatarInfo info)
    {
        if (info.selection.HasTarget)
        {
            return AvatarAtlasBuilder.DecodeAvatar(info.customAvatarData);
        }
        return _presetAvatarMap.GetPresetAvatar(info.selection.TargetId);
    }
}
