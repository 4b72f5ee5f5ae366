using System.Diagnostics.CodeAnalysis;

internal partial struct RayHitInfo
{
    [UnscopedRef]
    public ref int vin => ref Index;

    [UnscopedRef]
    public ref int targetID => ref Index;

    [UnscopedRef]
    public ref int targetId => ref Index;

    [UnscopedRef]
    public ref Byte3 hitCell => ref Cell;

    [UnscopedRef]
    public ref Byte3 gridPosition => ref Cell;

    [UnscopedRef]
    public ref Byte3 hitCubeID => ref Cell;

    [UnscopedRef]
    public ref Byte3 hitNormal => ref Cell;

    [UnscopedRef]
    public ref int hitAmount => ref Side;

    [UnscopedRef]
    public ref int value => ref Side;
}
