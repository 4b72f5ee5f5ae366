internal enum SATargets
{
    Analytics
}
