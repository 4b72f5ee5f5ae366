internal interface HealthComponent
{
    float warningTime { get; }
    float rechargeTime { get; }
    Dispatcher<HealthComponent, int> onShieldActivated { get; }
    Dispatcher<HealthComponent, int> onShieldExpiring { get; }
    Dispatcher<HealthComponent, int> onShieldDeactivated { get; }
}
