/*
 * Reacts to each robot shop transaction by refreshing cube counts, earnings data and remaining
 * time. Once the cube counts are back, it runs a coroutine that waits for the level-up controller
 * to be enabled, shows the level-up screen, waits until that screen is no longer active, and then
 * opens the garage screen and reloads its slots. The callbacks run as a fixed chain:
 * OnTransactionCompleted, then OnConfigRefreshed, then WaitForGarage, then ShowGarage.
 */
using System;
using System.Collections;
using Mothership;
using Svelto.IoC;

/// <summary>
/// After a robot shop transaction it reloads the player's data and, once the level up
/// screen has been handled, brings the player back to the garage.
/// </summary>
sealed class GarageLoadingController : IDependencyInjectable
{
    void IDependencyInjectable.OnDependenciesInjected()
    {
        // The listener is added only after injection, because ObserverHub is an injected property
        // and is unset before this point.
        ObserverHub.AddTransactionListener(new Action<TransactionInfo, RobotShopTransactionResult>(OnTransactionCompleted));
    }

    [Inject]
    internal CubeConfig PlayerState { private get; set; }
    [Inject]
    internal EarningsClaimService CharacterData { private get; set; }
    [Inject]
    internal EnemyWaveSystem MothershipView { private get; set; }
    [Inject]
    internal GameStateStore Navigation { private get; set; }
    [Inject]
    internal RobotShopTransactionPresenter ObserverHub { private get; set; }
    [Inject]
    internal LoadingIconPresenter LoadingIcon { private get; set; }
    [Inject]
    internal GarageSlotPresenter GarageScreen { private get; set; }
    [Inject]
    internal LevelUpScreenController GarageLoader { private get; set; }

    void OnTransactionCompleted(TransactionInfo transaction, RobotShopTransactionResult result)
    {
        PlayerState.RefreshCubeCounts(OnConfigRefreshed);
        // No callback is passed, so nothing in this chain waits on this load.
        CharacterData.LoadWithoutCache(null);
        MothershipView.RefreshRemainingTime(true);
    }

    IEnumerator WaitForGarage()
    {
        LoadingIcon.NotifyLoading(StringResolver.ResolveString(1518548927));
        GarageLoader.RequestLevelUpData();

        // Polls once per frame until the requested level-up data has made the controller enabled.
        while (GarageLoader.IsEnabled() == false)
        {
            yield return null;
        }

        LoadingIcon.NotifyLoadingDone();
        Navigation.SetShortCutMode(ShortCutMode.AnyKeyClear);
        GarageLoader.TryShowLevelUp();
        Utility.Console.LogWarning(StringResolver.ResolveString(1518535710));

        // Holds the garage back for as long as the level-up screen stays active.
        while (GarageLoader.IsActive())
        {
            yield return null;
        }

        Navigation.ShowScreen(GuiScreens.Garage);
        // ShowGarage runs only after the slots finish loading, so it saves and refreshes against
        // slots that are already loaded.
        GarageScreen.LoadGarageSlotsThen(ShowGarage);
    }

    void OnConfigRefreshed()
    {
        GarageScreen.SetPendingSave(false);
        // Starts WaitForGarage as a task; the coroutine body runs only as the runner steps it.
        TaskRunner.Instance.Run(WaitForGarage(), true);
    }

    void ShowGarage()
    {
        GarageScreen.SaveActiveSlot();
        GarageScreen.RefreshGarageView();
    }
}
