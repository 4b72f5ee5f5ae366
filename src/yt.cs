internal enum yt
{
    Array,
    ByRef,
    Pointer
}
