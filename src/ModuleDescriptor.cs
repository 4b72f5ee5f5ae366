/// <summary>
/// Adds no state of its own, passing category and size unchanged to ItemDescriptor.
/// </summary>
public class ModuleDescriptor : ItemDescriptor {
    public ModuleDescriptor(ItemCategory category, ItemSize size) : base(category, size) {
    }
    public override bool isActivable {
        get {
            return true;
        }
    }
}
