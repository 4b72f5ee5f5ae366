using Mothership;
using Svelto.Command;
using Svelto.IoC;
using UnityEngine;

internal sealed class BuildCrateSlotCubesCommand : IInjectableCommand<SalvageCrateInfo>, ICommand
{
    private SalvageCrateInfo _crateInfo;

    [Inject]
    internal ICubeFactory CubeFactory { private get; set; }

    public ICommand Inject(SalvageCrateInfo crateInfo)
    {
        _crateInfo = crateInfo;
        return this;
    }

    public void Execute()
    {
        SalvageCrateGameObjectData data = _crateInfo.CrateData;
        int first = _crateInfo.SlotIndex * SalvageCrateGameObjectData.SlotCount;
        for (int slot = 0; slot < SalvageCrateGameObjectData.SlotCount; slot++)
        {
            GameObject previous = data.GetGameObject(slot);
            if (previous != null)
            {
                Object.Destroy(previous);
            }
            int index = first + slot;
            GameObject cube = null;
            if (_crateInfo.Contents != null && index < _crateInfo.Contents.Count)
            {
                cube = CubeFactory.BuildCube(new CubeTypeID(_crateInfo.Contents[index]), Vector3.zero, Quaternion.identity, TargetType.Player);
            }
            data.SetGameObject(slot, cube);
        }
    }
}
