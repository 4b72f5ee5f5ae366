using System;

internal interface IGroundState
{
    bool IsGrounded(int playerId);
    void Connect(Simulation.HeadLightSwitch headLight, Action<bool> setLight);
    void Disconnect(Simulation.HeadLightSwitch headLight, Action<bool> setLight);
}
