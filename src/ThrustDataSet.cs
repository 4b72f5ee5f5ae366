/// <summary>
/// Holds two float arrays, a start index, an end index and a scale, all fixed at construction. The
/// mapping is: kernel becomes the samples, kernelDerivative the weights, kernelWidth the start
/// index, kernelOffset the end index and invW the scale. The setters are private, but the arrays
/// are stored by reference, so whoever built the set can still change their contents.
/// </summary>
internal sealed class ThrustDataSet
{
    private float[] _samples;
    private float[] _weights;
    private int _startIndex;
    private int _endIndex;
    private float _scale;
    public ThrustDataSet(float[] kernel, float[] kernelDerivative, int kernelWidth, int kernelOffset, float invW)
    {
        SetSamples(kernel);
        SetWeights(kernelDerivative);
        SetStartIndex(kernelWidth);
        SetEndIndex(kernelOffset);
        SetScale(invW);
    }
    public float[] GetSamples()
    {
        return _samples;
    }
    private void SetSamples(float[] value)
    {
        _samples = value;
    }
    public float[] GetWeights()
    {
        return _weights;
    }
    private void SetWeights(float[] value)
    {
        _weights = value;
    }
    public int GetStartIndex()
    {
        return _startIndex;
    }
    private void SetStartIndex(int value)
    {
        _startIndex = value;
    }
    public int GetEndIndex()
    {
        return _endIndex;
    }
    private void SetEndIndex(int value)
    {
        _endIndex = value;
    }
    public float GetScale()
    {
        return _scale;
    }
    private void SetScale(float value)
    {
        _scale = value;
    }
}
