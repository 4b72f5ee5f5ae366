using System.Collections.Generic;
using Svelto.ES.Legacy;

internal sealed class HintTracker : IComponent
{
    private readonly Dictionary<int, int> _timesShown = new Dictionary<int, int>();

    public void RegisterNewHint(int hintIndex)
    {
        int count;
        _timesShown.TryGetValue(hintIndex, out count);
        _timesShown[hintIndex] = count + 1;
    }
}
