/*
 * Groups the components an entity system reads for one vehicle, keyed by the node's ID.
 */
using Svelto.ES;

sealed class VehicleNode : NodeWithID
{
    public MovementComponent Movement;
    public SteeringComponent ShieldActivation;
    public HealthComponent Health;
    public SpeedComponent ShieldTimer;
    public TargetingComponent Targeting;
    public InputComponent Input;
    public RechargeTimer RechargeTimer;
}
