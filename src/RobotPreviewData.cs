internal sealed class RobotPreviewData
{
    private readonly byte[] _machineData;
    private readonly byte[] _colorData;
    private readonly string _name;
    private readonly long _id;

    public RobotPreviewData(byte[] machineData, byte[] colorData, string name, long id)
    {
        _machineData = machineData;
        _colorData = colorData;
        _name = name;
        _id = id;
    }

    public byte[] oqy()
    {
        return _machineData;
    }

    public byte[] orc()
    {
        return _colorData;
    }

    public string ore()
    {
        return _name;
    }

    public long org()
    {
        return _id;
    }
}
