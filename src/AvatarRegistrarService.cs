using System.Collections.Generic;
using UnityEngine;

internal sealed class AvatarRegistrarService : OverlayScreen
{
    private readonly Dictionary<int, Dictionary<int, int>> _tiersByLevel = new Dictionary<int, Dictionary<int, int>>();
    private Texture2D _avatarAtlas;
    private Dictionary<string, Rect> _avatarRects;
    private bool _isActive;

    public void SetUpMultiplayerAvatars(Texture2D avatarAtlas, Dictionary<string, Rect> avatarRects)
    {
        _avatarAtlas = avatarAtlas;
        _avatarRects = avatarRects;
    }

    public void SetLevel(int startLevel, int rankId, int tier)
    {
        Dictionary<int, int> tiers;
        if (!_tiersByLevel.TryGetValue(startLevel, out tiers))
        {
            tiers = new Dictionary<int, int>();
            _tiersByLevel.Add(startLevel, tiers);
        }
        tiers[rankId] = tier;
    }

    public override GuiScreens GetScreenType()
    {
        return GuiScreens.BattleStatsScreen;
    }

    public override ScreenOpenResult GetOpenResult()
    {
        _isActive = true;
        return ScreenOpenResult.Show;
    }

    public override bool Hide()
    {
        bool wasActive = _isActive;
        _isActive = false;
        return wasActive;
    }

    public override bool IsActive()
    {
        return _isActive;
    }
}
