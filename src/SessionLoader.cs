/*
 * Runs a coroutine on TaskRunner that steps through post-session screens in a fixed order, then
 * shows the current screen and calls onFinished. It waits for level-up data and lets the level-up
 * screen show and close. It then loads crates and shows the crate screen when one exists. Last, it
 * hands any pending awards to ProfileLoader and waits for it to finish.
 */
using Svelto.ServiceLayer;
using Svelto.IoC;
using Svelto.Tasks;
using System.Collections;
using System.Collections.Generic;

internal sealed class SessionLoader {
    [Inject]
    public GameStateStore ContextHolder { private get; set; }

    [Inject]
    public SalvageCrateScreenController ServiceLoader { private get; set; }

    [Inject]
    public SaveService ProfileLoader { private get; set; }

    [Inject]
    public LevelUpScreenController NetworkStatus { private get; set; }

    [Inject]
    public Mothership.LoadingIconPresenter LoadingIcon { private get; set; }

    public void Load(Dictionary<string, object> pendingData, System.Action onServiceError, System.Action onFinished)
    {
        TaskRunner.Instance.Run(LoadRoutine(pendingData, onServiceError, onFinished), false);
    }

    IEnumerator LoadRoutine(Dictionary<string, object> pendingData, System.Action onServiceError, System.Action onFinished)
    {
        NetworkStatus.RequestLevelUpData();
        while (!NetworkStatus.IsEnabled())
            yield return null;

        NetworkStatus.TryShowLevelUp();
        Utility.Console.LogWarning(StringResolver.ResolveString(1518535710));

        while (NetworkStatus.IsActive())
            yield return null;

        // A load error opens the service error window, which is given onServiceError.
        yield return ServiceLoader.LoadCratesRoutine(behaviour => ErrorWindow.ShowServiceErrorWindow(behaviour, onServiceError));

        if (ServiceLoader.HasCurrentCrate())
        {
            ServiceLoader.OpenScreen(0);
            while (ServiceLoader.IsActive())
                yield return null;
        }

        // pendingData must not be null. An empty dictionary skips the award step, yet the loop
        // below still waits for ProfileLoader.
        if (pendingData.Count > 0)
            ProfileLoader.SetAwardedItems(pendingData);

        while (ProfileLoader.IsActive())
            yield return null;

        ContextHolder.ShowCurrentScreen();
        Utility.Console.Log(StringResolver.ResolveString(1518547126));
        onFinished.Invoke();
    }
}
