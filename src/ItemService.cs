using System.Collections.Generic;

internal sealed class ItemService
{
    private readonly Dictionary<float, float> _appliedValues = new Dictionary<float, float>();

    public void SetAppliedValue(float item, float value)
    {
        _appliedValues[item] = value;
    }
}
