/*
 * Exposes a fade speed, and gets or sets the current alpha.
 */
using Svelto.ES.Legacy;

public interface IFadeGuiElementsComponent : IComponent
{
    float GetFadeAwaySpeed();
    float GetCurrentAlpha();
    void SetCurrentAlpha(float alpha);
}
