internal sealed class WeaponSystem : Svelto.ES.Legacy.IComponent
{
}
