/*
 * Command that takes a texture atlas and a name-to-Rect map through Configure and, on Execute,
 * forwards both to the injected AvatarInjectorService's InjectMultiplayerAvatars; Configure must
 * come before Execute.
 */
using System.Collections.Generic;

using Svelto.Command;
using Svelto.IoC;
using UnityEngine;

internal sealed class InjectAvatarsCommand : ICommand
{
    Texture2D _atlas;
    Dictionary<string, Rect> _avatarRects;

    [Inject]
    internal AvatarInjectorService AvatarInjector { private get; set; }

    public ICommand Configure(Texture2D atlas, Dictionary<string, Rect> avatarRects)
    {
        _atlas = atlas;
        _avatarRects = avatarRects;

        return this;
    }

    public void Execute()
    {
        AvatarInjector.InjectMultiplayerAvatars(_atlas, _avatarRects);
    }
}
