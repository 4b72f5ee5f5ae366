using Svelto.IoC;

internal sealed class BattleStartHandler : IDependencyInjectable
{
    [Inject]
    internal CubeDamageEvents DamageEvents { private get; set; }

    [Inject]
    internal GameTimer BattleTimer { private get; set; }

    [Inject]
    internal CoordinatorBase Coordinator { private get; set; }

    [Inject]
    internal CommandBuilder Commands { private get; set; }

    public bool hasStarted { get; private set; }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        if (DamageEvents != null)
        {
            DamageEvents.AddWorldConstructedListener(OnWorldConstructed);
        }
        if (Coordinator != null)
        {
            Coordinator.AddReadyListener(OnWorldConstructed);
        }
    }

    private void OnWorldConstructed()
    {
        if (hasStarted)
        {
            return;
        }
        hasStarted = true;
        Commands.Build<ResetSessionCommand>().Inject(new SessionData { remainingTime = BattleTimer.GetRemainingTime() }).Execute();
    }
}
