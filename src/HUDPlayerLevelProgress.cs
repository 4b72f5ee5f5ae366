/*
 * Shows the player's level progress on a slider. The same handler is registered for both the
 * initial load and later changes, so both write the reported value straight into the slider.
 */
using Svelto.IoC;
using UnityEngine;

public sealed class HUDPlayerLevelProgress : MonoBehaviour
{
    [Inject]
    public IPlayerLevelAdvancementController playerLevelAdvancementController
    {
        private get;
        set;
    }

    public UISlider playerLevelProgressBar;

    private void Start()
    {
        playerLevelAdvancementController.OnPlayerLevelProgressLoaded(UpdatePlayerLevelProgress);
        playerLevelAdvancementController.OnPlayerLevelProgressChanged(UpdatePlayerLevelProgress);
    }

    private void OnDestroy()
    {
        playerLevelAdvancementController.RemovePlayerLevelProgressLoaded(UpdatePlayerLevelProgress);
        playerLevelAdvancementController.RemovePlayerLevelProgressChanged(UpdatePlayerLevelProgress);
    }

    private void UpdatePlayerLevelProgress(float progress)
    {
        playerLevelProgressBar.value = progress;
    }
}
