internal static class TagManager
{
    public const string VisibleCubeTag = "VisibleCube";
    public const string WheelTag = "Wheel";
    public const string MergeCollidersTag = "MergeColliders";
}
