using Simulation;
using Svelto.ES;

internal sealed class BoosterNode : NodeWithID
{
    public IBoosterActivationComponent boosterActivationComponent;
    public IItemDescriptorComponent item;
    public IEnabledComponent active;
}
