/*
 * Plain mutable data holder with public fields for a name, model, movement list, version, byte
 * data, slot identifiers and control type; it has no logic.
 */
using UnityEngine;

internal sealed class SlotRecord {
    public string itemName;
    public MachineModel model;
    public Svelto.DataStructures.FasterList<MovementCategory> movements;
    public uint version;
    public byte[] aepl;
    public UniqueSlotIdentifier slot;
    public SlotIndexList owner;
    public ControlType control;

    public SlotRecord() {}
}
