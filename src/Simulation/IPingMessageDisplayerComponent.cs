/*
 * Declares a Svelto IComponent that shows a ping message string for a given PingType.
 */
namespace Simulation
{
    public interface IPingMessageDisplayerComponent : Svelto.ES.Legacy.IComponent
    {
        void ShowPingMessage(string message, PingType pingType);
    }
}
