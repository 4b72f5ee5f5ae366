/*
 * Shows the player's level as a number in a label, updated through a callback that is registered
 * in Start and removed in OnDestroy.
 */
using Svelto.IoC;
using UnityEngine;

public sealed class HUDPlayerLevelUpdater : MonoBehaviour
{
    [Inject]
    public IPlayerLevel playerLevel
    {
        private get;
        set;
    }

    public UILabel playerLevelValueLabel;

    private void Start()
    {
        playerLevel.OnPlayerLevelChanged(OnPlayerLevelUpdate);
    }

    private void OnDestroy()
    {
        playerLevel.UnregisterOnPlayerLevelChanged(OnPlayerLevelUpdate);
    }

    private void OnPlayerLevelUpdate(uint level)
    {
        playerLevelValueLabel.text = level.ToString();
    }
}
