namespace Simulation.Hardware.Weapons.IonDistorter
{
    public sealed class IonDistorterProjectileMonoBehaviour : BaseProjectileMonoBehaviour
    {
    }
}
