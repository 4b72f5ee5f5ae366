using UnityEngine;

internal sealed class TeamHighlightShaderSettings
{
    public readonly string colorPropertyName;
    public readonly Color allyHighlightColor;
    public readonly Color enemyHighlightColor;
    public readonly bool shouldResetSecondaryColor;
    public readonly Color secondaryResetColor;

    public TeamHighlightShaderSettings(string colorProperty, Color allyColor, Color enemyColor, bool resetSecondaryColor = false)
    {
        colorPropertyName = colorProperty;
        allyHighlightColor = allyColor;
        enemyHighlightColor = enemyColor;
        shouldResetSecondaryColor = resetSecondaryColor;
        secondaryResetColor = Color.white;
    }
}
