internal sealed class SoundParameterData
{
    public int nodeId { get; private set; }

    public float value { get; private set; }

    public void SetValues(int id, float parameterValue)
    {
        nodeId = id;
        value = parameterValue;
    }
}
