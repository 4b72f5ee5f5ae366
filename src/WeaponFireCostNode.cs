/*
 * Entity node that pairs a weapon component with its fire-cost component under one ID.
 */
using Simulation;
using Svelto.ES;

internal sealed class WeaponFireCostNode : NodeWithID
{
    public WeaponComponent weapon;

    public IWeaponFireCostComponent fireCost;

    public WeaponFireCostNode()
    {
    }
}
