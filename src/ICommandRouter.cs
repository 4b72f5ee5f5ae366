using System.Collections.Generic;

internal sealed class ICommandRouter
{
    private readonly Dictionary<int, int> _values = new Dictionary<int, int>();

    public void ApplyValueChanges(IDictionary<int, int> changes, bool isFullUpdate)
    {
        if (isFullUpdate)
        {
            _values.Clear();
        }
        foreach (KeyValuePair<int, int> change in changes)
        {
            _values[change.Key] = change.Value;
        }
    }
}
