using System.Collections.Generic;
using Svelto.DataStructures;

internal sealed class GarageSlotDependency
{
    public uint garageSlot;
    public string name;
    public Dictionary<uint, uint> sunkCubes = new Dictionary<uint, uint>();
    public uint numberCubes;
    public UniqueSlotIdentifier uniqueSlotId;
    public FasterList<MovementCategory> movementCategories = new FasterList<MovementCategory>();
    public ControlType controlSetting;
    public uint robotCPU;
    public uint crfId;
    public bool canBeRated;
    public uint remoteThumbnailVersionNumber;

    public GarageSlotDependency(uint garageSlot)
    {
        this.garageSlot = garageSlot;
    }
}
