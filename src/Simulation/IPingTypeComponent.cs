/*
 * Declares a Svelto IComponent that selects a PingType, taking an enablePostFx flag.
 */
namespace Simulation
{
    public interface IPingTypeComponent : Svelto.ES.Legacy.IComponent
    {
        void SelectPingType(bool enablePostFx, PingType pingType);
    }
}
