/// <summary>
/// Wraps an int array; the reference is stored as passed, not copied.
/// </summary>
internal sealed class IndexArrayHolder
{
    public readonly int[] indices;

    public IndexArrayHolder(int[] indices)
    {
        this.indices = indices;
    }
}
