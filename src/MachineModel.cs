internal sealed class MachineModel
{
    private readonly byte[] _modelData;
    private byte[] _colorData;
    private MachinePlan _plan;

    public MachineModel(byte[] modelData)
    {
        _modelData = modelData;
    }

    public MachineModel(MachineModel other)
    {
        _modelData = other._modelData;
        _colorData = other._colorData;
    }

    public void SetColorData(byte[] colorData)
    {
        _colorData = colorData;
        _plan = null;
    }

    public byte[] GetModelData()
    {
        return _modelData;
    }

    public MachinePlan agjt()
    {
        if (_plan == null)
        {
            _plan = new MachinePlan(_modelData, _colorData);
        }
        return _plan;
    }
}
