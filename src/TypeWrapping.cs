internal abstract class TypeWrapping
{
    protected abstract int Code();
}
