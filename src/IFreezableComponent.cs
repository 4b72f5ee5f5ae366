internal interface IFreezableComponent : Svelto.ES.Legacy.IComponent
{
    void SetFrozenState(bool frozen);
}
