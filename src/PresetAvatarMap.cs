using System;
using UnityEngine;

internal sealed class PresetAvatarMap : ScriptableObject
{
    [Serializable]
    public sealed class PresetAvatar
    {
        public Texture2D Texture;
    }

    public PresetAvatar[] Avatars = new PresetAvatar[0];

    public Texture2D GetPresetAvatar(int index)
    {
        if (index < 0 || index >= Avatars.Length)
        {
            return null;
        }
        return Avatars[index].Texture;
    }
}
