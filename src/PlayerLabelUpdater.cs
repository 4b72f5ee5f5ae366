using System.Collections;
using Svelto.IoC;
using UnityEngine;

sealed class PlayerLabelUpdater : ILabelAnimator
{
    [Inject] internal GameObjectMap        PlayerRegistry      { private get; set; }

    [Inject] internal ITargetRegistry      TargetChecker       { private get; set; }

    [Inject] internal ParentChildIndex     PlayerIndexResolver { private get; set; }

    [Inject] internal IMatchState          NameTable           { private get; set; }

    [Inject] internal ParticleBank         Localization        { private get; set; }

    [Inject] internal PlayerRosterService  NameFormatter       { private get; set; }

    public IEnumerator AnimateLabel(GameObject player, UILabel label)
    {
        while (!PlayerRegistry.Contains(TargetType.Player, player))
            yield return null;

        while (!Localization.IsLoaded())
            yield return null;

        int playerIndex    = PlayerRegistry.GetId(TargetType.Player, player);
        int playerSlot     = PlayerIndexResolver.GetParent(TargetType.Player, playerIndex);
        string rawName     = NameTable.GetName(playerSlot);
        string displayName = NameFormatter.GetPlayerName(rawName);

        if (!TargetChecker.IsLocal(TargetType.Player, playerSlot))
            displayName = Localization.Decorate(displayName);

        label.text = displayName;
    }
}
