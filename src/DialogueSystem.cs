using System.Collections.Generic;
using Mothership.Inventory;
using Svelto.IoC;

internal sealed class DialogueSystem
{
    private readonly Dictionary<ScreenType, CubeSelector> _selectors = new Dictionary<ScreenType, CubeSelector>();

    [Inject]
    internal ICubeHolder CubeHolder { private get; set; }

    public void RegisterScreenSelector(ScreenType screenType, CubeSelector selector)
    {
        _selectors[screenType] = selector;
    }

    public void HandleSignal(object signal)
    {
        if (signal is CubeTypeID)
        {
            CubeHolder.selectedCubeID = (CubeTypeID)signal;
            foreach (CubeSelector selector in _selectors.Values)
            {
                if (selector.IsActive())
                {
                    selector.Hide();
                }
            }
        }
    }
}
