internal enum CubeKind
{
    Unknown
}
