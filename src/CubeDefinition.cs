internal sealed class CubeDefinition
{
    public readonly CubeTypeID cubeType;
    public readonly CubeKind kind;
    public readonly long price;
    public readonly uint cpuRating;
    public readonly int health;
    public readonly ItemDescriptor itemDescriptor;

    public CubeDefinition(CubeTypeID cubeType, CubeKind kind, long price, uint cpuRating, int health, ItemDescriptor itemDescriptor)
    {
        this.cubeType = cubeType;
        this.kind = kind;
        this.price = price;
        this.cpuRating = cpuRating;
        this.health = health;
        this.itemDescriptor = itemDescriptor;
    }
}
