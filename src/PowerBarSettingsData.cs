using System;
using ExitGames.Client.Photon;

internal sealed class PowerBarSettingsData
{
    public const string RefillRateKey = "refillRatePerSecond";
    public const string DefaultPowerKey = "defaultPowerValue";

    public readonly float refillRatePerSecond;
    public readonly float defaultPowerValue;

    public PowerBarSettingsData(Hashtable settings)
    {
        refillRatePerSecond = Convert.ToSingle(settings[RefillRateKey]);
        defaultPowerValue = Convert.ToSingle(settings[DefaultPowerKey]);
    }
}
