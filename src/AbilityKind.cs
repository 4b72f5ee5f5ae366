internal enum AbilityKind
{
    None
}
