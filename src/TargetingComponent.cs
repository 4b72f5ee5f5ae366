using Simulation;

internal interface TargetingComponent
{
    bool shieldActive { get; set; }
    ShieldEntity shieldEntity { get; }
}
