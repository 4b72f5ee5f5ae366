/// <summary>
/// Node with an ID linking a Weapon to its WeaponOwner component.
/// </summary>
internal sealed class WeaponNode4 : Svelto.ES.NodeWithID {
    public INodeOwner Weapon;
    public Simulation.IWeaponOwnerComponent WeaponOwner;

    public WeaponNode4() {
    }
}
