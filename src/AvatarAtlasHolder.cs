/*
 * Holds the latest avatar atlas texture and its rectangles keyed by name, both replaced together
 * by InjectMultiplayerAvatars. It also keeps a duplicate-free list of lobby player list views.
 */
using System.Collections.Generic;
using UnityEngine;

internal sealed class AvatarAtlasHolder : AvatarInjectorService
{
    readonly List<LobbyPlayerListView> _playerViews = new List<LobbyPlayerListView>();

    public Texture2D     AvatarAtlas      { get; private set; }
    public Dictionary<string, Rect> AvatarAtlasRects { get; private set; }
    
    public void AddView(LobbyPlayerListView view)
    {
        // The Contains check keeps each view at most once, and removing a view that is absent does
        // nothing.
        if (_playerViews.Contains(view) == false) _playerViews.Add(view);
    }

    public void RemoveView(LobbyPlayerListView view)
    {
        if (_playerViews.Contains(view)) _playerViews.Remove(view);
    }
    
    public void InjectMultiplayerAvatars(Texture2D avatarAtlas, Dictionary<string, Rect> avatarAtlasRects)
    {
        AvatarAtlas      = avatarAtlas;
        AvatarAtlasRects = avatarAtlasRects;
    }
}
