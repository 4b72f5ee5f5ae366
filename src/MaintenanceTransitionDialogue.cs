internal static class MaintenanceTransitionDialogue
{
    public const string MtDebugKeyValue = "MaintenanceTransition";
    public const string MtDebugSkipMaintenanceValue = "SkipMaintenance";
}
