using Simulation;
using Svelto.ES.Legacy;

internal interface PingButtonSet : IComponent
{
    void SetSelectedPingType(PingType pingType);
    bool GetButtonsEnabledOfType(PingType pingType);
    UIButtonColor.State GetStateButtonsOfType(PingType pingType);
    void SetStateButtonsOfType(PingType pingType, UIButtonColor.State state);
    void SetHoverButtonScalerOfType(PingType pingType, bool hovered);
}
