using UnityEngine;

sealed class IconEntry
{
    public readonly Texture2D icon;
    public readonly bool      isVisible;

    public IconEntry(Texture2D icon, bool isVisible)
    {
        this.icon      = icon;
        this.isVisible = isVisible;
    }
}
