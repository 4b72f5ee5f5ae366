using Simulation;
using Svelto.ES;

internal sealed class BoosterNode : NodeWithID
{
    public IPowerModuleOwnerComponent boosterActivationComponent;
    public IItemDescriptorComponent item;
    public IEnabledComponent active;
}
