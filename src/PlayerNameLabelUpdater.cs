/*
 * Coroutine that fills a UI label with a player's formatted name once the game object is
 * registered as a player.
 */
using System.Collections;
using Svelto.IoC;
using UnityEngine;

internal sealed class PlayerNameLabelUpdater : ILabelAnimator
{
    GameObjectMap _playerDirectory;
    IMatchState _nameResolver;
    ParentChildIndex _playerIdResolver;
    PlayerRosterService _labelFormatter;

    [Inject]
    internal GameObjectMap PlayerDirectory
    {
        private get { return _playerDirectory; }
        set { _playerDirectory = value; }
    }

    [Inject]
    internal IMatchState NameResolver
    {
        private get { return _nameResolver; }
        set { _nameResolver = value; }
    }

    [Inject]
    internal ParentChildIndex PlayerIdResolver
    {
        private get { return _playerIdResolver; }
        set { _playerIdResolver = value; }
    }

    [Inject]
    internal PlayerRosterService LabelFormatter
    {
        private get { return _labelFormatter; }
        set { _labelFormatter = value; }
    }

    public IEnumerator AnimateLabel(GameObject gameObject, UILabel label)
    {
        // Yields one frame at a time until the directory knows the object. If the object is never
        // registered, the coroutine never finishes.
        while (PlayerDirectory.Contains(TargetType.Player, gameObject) == false)
            yield return null;

        // The name comes through a chain of lookups: object to player id, id to parent index,
        // index to raw name, and raw name to the formatted label text.
        int playerId = PlayerDirectory.GetId(TargetType.Player, gameObject);
        int playerIndex = PlayerIdResolver.GetParent(TargetType.Player, playerId);
        string playerName = NameResolver.GetPlayerNameByIndex(playerIndex);
        string formattedName = LabelFormatter.GetPlayerName(playerName);

        label.text = formattedName;
    }
}
