using Simulation;
using Svelto.ES;

sealed class TeslaHitEffectsEngine : WeaponImpactEffectsEngine
{
    public TeslaHitEffectsEngine(HitInfoSubject hitInfoSubject) : base(hitInfoSubject)
    {
    }

    public override System.Type[] AcceptedNodes()
    {
        return new System.Type[] { typeof(TeslaRamNode) };
    }

    public override void Add(INode node)
    {
        TeslaRamNode tesla = (TeslaRamNode)node;
        _weapons[tesla.itemDescriptorComponent.itemDescriptor] = tesla.transformComponent.T.gameObject;
        if (tesla.weaponOwnerComponent.weaponOwnedByMe || tesla.weaponOwnerComponent.ownedByAi)
        {
            Subscribe(tesla.hitSomethingComponent);
        }
    }

    public override void Remove(INode node)
    {
        TeslaRamNode tesla = (TeslaRamNode)node;
        _weapons.Remove(tesla.itemDescriptorComponent.itemDescriptor);
        if (tesla.weaponOwnerComponent.weaponOwnedByMe || tesla.weaponOwnerComponent.ownedByAi)
        {
            Unsubscribe(tesla.hitSomethingComponent);
        }
    }
}
