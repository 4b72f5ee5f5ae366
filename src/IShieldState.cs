/*
 * Exposes a ShieldEntity and gets or sets whether the shield is active.
 */
using Simulation;

internal interface IShieldState
{
    ShieldEntity GetShieldEntity();
    bool IsShieldActive();
    void SetShieldActive(bool active);
}
