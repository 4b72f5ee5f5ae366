internal enum ParameterCode : byte
{
    AvailableCrateDescriptions = 84,
    EnableResolveReferences = 90
}
