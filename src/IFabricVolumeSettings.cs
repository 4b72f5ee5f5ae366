internal interface IFabricVolumeSettings
{
    void InitializeAndSet(Fabric.GroupComponent master, Fabric.GroupComponent music, Fabric.GroupComponent effects);
    void SaveSettings();
}
