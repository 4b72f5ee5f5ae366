using Svelto.ES;

sealed class VehicleNode : NodeWithID
{
    public MovementComponent Movement;
    public SteeringComponent Steering;
    public HealthComponent Health;
    public SpeedComponent Speed;
    public TargetingComponent Targeting;
    public InputComponent Input;
    public RechargeTimer Recharge;
}
