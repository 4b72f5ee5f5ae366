/*
 * On injection it loads a preset avatar map from resources and requests the user's avatar
 * selection. When the answer arrives, it packs the player's avatar and every preset into one atlas
 * and passes the result to an atlas update command. Service errors go to the service error window.
 */
using System.Collections.Generic;
using System.Linq;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;

internal sealed class AvatarAtlasLoader : IDependencyInjectable
{
    Texture2D _avatarAtlas;
    PresetAvatarMap _presetAvatarMap;
    CommandBuilder _objectBuilder;
    IServiceRequestFactory _serviceRequestFactory;
    Dictionary<string, Rect> _avatarAtlasRects = new Dictionary<string, Rect>();

    [Inject]
    internal CommandBuilder ObjectBuilder
    {
        private get { return _objectBuilder; }
        set { _objectBuilder = value; }
    }

    [Inject]
    internal IServiceRequestFactory ServiceRequestFactory
    {
        private get { return _serviceRequestFactory; }
        set { _serviceRequestFactory = value; }
    }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        _presetAvatarMap = Resources.Load(StringResolver.ResolveString(1518580663)) as PresetAvatarMap;

        ServiceRequestFactory.Create<AvatarSelectionRequest>()
            .SetAnswer(new ServiceAnswer<AvatarInfo>(OnAvatarInfoLoaded, ErrorWindow.ShowServiceErrorWindow))
            .Execute();
    }

    void OnAvatarInfoLoaded(AvatarInfo info)
    {
        // One extra slot at index 0 holds the player's own avatar, ahead of the presets.
        string[] names = new string[_presetAvatarMap.Avatars.Length + 1];
        List<Texture2D> textures = new List<Texture2D>(_presetAvatarMap.Avatars.Length + 1);

        names[0] = Authentication.User.Instance().Username;

        Texture2D playerAvatar;
        // A set target means a custom avatar, decoded from the answer's data; otherwise the target
        // id picks one of the presets.
        if (info.selection.HasTarget)
            playerAvatar = AvatarAtlasBuilder.DecodeAvatar(info.customAvatarData);
        else
            playerAvatar = _presetAvatarMap.GetPresetAvatar(info.selection.TargetId);

        textures.Add(playerAvatar);
        textures.AddRange(_presetAvatarMap.Avatars.Select(avatar => avatar.Texture));

        // Presets are named by their position. With three presets the names become the username,
        // "1", "2" and "3", matching the textures in the same order.
        for (int i = 1; i < names.Length; i++)
            names[i] = i.ToString();

        AvatarAtlasBuilder.BuildAtlas(textures.ToArray(), names, out _avatarAtlas, out _avatarAtlasRects);

        ObjectBuilder.Build<AtlasUpdateCommand>().SetAtlas(_avatarAtlas, _avatarAtlasRects).Execute();
    }
}
