/// <summary>
/// Holds an enabled flag, two crate categories and an untyped machine data object. The one-argument
/// constructor sets both categories to Undefined, and neither constructor sets the machine data.
/// </summary>
internal struct ServiceData
{
    public bool enabled;
    public Loot.CrateCategory firstCategory;
    public Loot.CrateCategory secondCategory;
    public object machineData;

    public ServiceData(bool enabled)
    {
        this.enabled = enabled;
        firstCategory = Loot.CrateCategory.Undefined;
        secondCategory = Loot.CrateCategory.Undefined;
    }

    public ServiceData(bool enabled, Loot.CrateCategory firstCategory, Loot.CrateCategory secondCategory)
    {
        this.enabled = enabled;
        this.firstCategory = firstCategory;
        this.secondCategory = secondCategory;
    }
}
