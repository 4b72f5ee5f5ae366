using System.Collections;
using Svelto.IoC;

internal class BuildModeService
{
    protected AwardClockCyclesCommand worldSwitcher;

    [Inject]
    internal IDispatchWorldSwitching amya { get; set; }

    [Inject]
    internal CubeDamageEvents amyc { get; set; }

    [Inject]
    internal CubeEventsRegistry amyj { get; set; }

    [Inject]
    internal ITargetRegistry amyf { get; set; }

    [Inject]
    internal DestroyCubesBonusSender amyk { get; set; }

    [Inject]
    internal CommandBuilder CommandFactory { private get; set; }

    public void ExitBuildMode()
    {
        amyk.SendDestroyBonusRequest();
    }

    public void scheduleAblActive()
    {
        amya.OnWorldIsSwitching.Add(adto());
    }

    public void SendDestroyBonus()
    {
        amyk.SendDestroyBonusRequest();
    }

    protected AwardClockCyclesCommand adtp()
    {
        return CommandFactory.Build<AwardClockCyclesCommand>();
    }

    protected IEnumerator adto()
    {
        amyk.SendDestroyBonusRequest();
        yield break;
    }
}
