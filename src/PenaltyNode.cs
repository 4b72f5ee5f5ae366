using Svelto.ES;

internal sealed class PenaltyNode : NodeWithID
{
    public Simulation.IPenaltyDataComponent penaltyData;
}
