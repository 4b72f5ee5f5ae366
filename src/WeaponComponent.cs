internal interface WeaponComponent
{
    Dispatcher<WeaponComponent, int> GetFiredEvent();
}
