using System;

internal sealed class CubeHolder : ICubeHolder
{
    private CubeTypeID _selectedCubeID;
    private int _currentRotation;
    private byte _currentPaletteId;
    private PaletteColor _currentColor;

    public event Action<CubeTypeID> OnCubeSelectedChanged = delegate { };
    public event Action<PaletteColor> OnColorChanged = delegate { };
    public event Action<byte> OnPaletteIdChanged = delegate { };
    public event Action<int> OnRotationChanged = delegate { };

    public CubeTypeID selectedCubeID
    {
        get { return _selectedCubeID; }
        set
        {
            _selectedCubeID = value;
            OnCubeSelectedChanged(value);
        }
    }

    public int currentRotation
    {
        get { return _currentRotation; }
        set
        {
            _currentRotation = value;
            OnRotationChanged(value);
        }
    }

    public byte currentPaletteId
    {
        get { return _currentPaletteId; }
        set
        {
            _currentPaletteId = value;
            OnPaletteIdChanged(value);
        }
    }

    public PaletteColor currentColor
    {
        get { return _currentColor; }
        set
        {
            _currentColor = value;
            OnColorChanged(value);
        }
    }
}
