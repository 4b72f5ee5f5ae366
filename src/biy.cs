using UnityEngine;

internal sealed class biy
{
    public readonly string wsh;
    public readonly Color wsb;
    public readonly Color wsf;
    public readonly bool wsd;
    public readonly Color wse;

    public biy(string colorProperty, Color allyColor, Color enemyColor, bool resetSecondaryColor = false)
    {
        wsh = colorProperty;
        wsb = allyColor;
        wsf = enemyColor;
        wsd = resetSecondaryColor;
        wse = Color.white;
    }
}
