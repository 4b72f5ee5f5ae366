using UnityEngine;

public struct PaletteColor
{
    public Color diffuse;
    public Color specular;

    public PaletteColor(Color diffuse, Color specular)
    {
        this.diffuse = diffuse;
        this.specular = specular;
    }
}
