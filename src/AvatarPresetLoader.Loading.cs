using System.Collections.Generic;
using UnityEngine;

sealed partial class AvatarPresetLoader
{
    void OnAvatarChanged(AvatarChangedArgs args)
    {
        List<Texture2D> textures = new List<Texture2D>(args.avatars.Count);
        List<string> names = new List<string>(args.avatars.Count);
        foreach (KeyValuePair<string, AvatarInfo> entry in args.avatars)
        {
            names.Add(entry.Key);
            if (entry.Value.selection.HasTarget)
            {
                textures.Add(AvatarAtlasBuilder.DecodeAvatar(entry.Value.customAvatarData));
            }
            else
            {
                textures.Add(_presetAvatarMap.GetPresetAvatar(entry.Value.selection.TargetId));
            }
        }

        AvatarAtlasBuilder.BuildAtlas(textures.ToArray(), names.ToArray(), out _avatarTextures, out _uvMappedMap);

        ProfileSource.Build<InjectAvatarsCommand>().Configure(_avatarTextures, _uvMappedMap).Execute();
    }
}
