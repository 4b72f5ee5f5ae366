using System.Collections.Generic;

internal sealed class ColorPaletteData
{
    private readonly List<PaletteColor> _colors;

    public ColorPaletteData(IList<PaletteColor> colors)
    {
        _colors = new List<PaletteColor>(colors);
    }

    public PaletteColor this[int index]
    {
        get { return _colors[index]; }
    }
}
