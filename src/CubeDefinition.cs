internal sealed class CubeDefinition
{
    public readonly CubeTypeID cubeType;
    public readonly CubeKind kind;
    public readonly long price;

    public CubeDefinition(CubeTypeID cubeType, CubeKind kind, long price)
    {
        this.cubeType = cubeType;
        this.kind = kind;
        this.price = price;
    }
}
