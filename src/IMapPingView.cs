/*
 * Exposes a map ping's initial color and scale, its camera distance and its animation percentages.
 * It also has setters for the ping's scale, its colors and its label text.
 */
using Svelto.ES.Legacy;
using UnityEngine;

internal interface IMapPingView : IComponent
{
    Color GetMapPingInitialColor();
    Vector3 GetMapPingInitialScale();
    float GetCameraDistance();
    float GetDecresingColorPercentage();
    float GetScalingUpPercentage();
    void SetMapPingScale(Vector3 scale);
    void SetMapPingColor(Color color, Color labelColor);
    void SetMapPingLabel(string label);
}
