/*
 * Holds the selected cube type, rotation, palette id and color, with a separate change event for
 * each one.
 */
using System;

public interface ICubeHolder
{
    event Action<CubeTypeID> OnCubeSelectedChanged;
    event Action<PaletteColor> OnColorChanged;
    event Action<byte> OnPaletteIdChanged;
    event Action<int> OnRotationChanged;

    CubeTypeID selectedCubeID { get; set; }

    int currentRotation { get; set; }

    byte currentPaletteId { get; set; }

    PaletteColor currentColor { get; set; }
}
