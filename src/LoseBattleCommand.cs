/*
 * Handles a lost battle by recording the loss, raising the HUD signal with false, resuming aiming
 * and sending a BattleStatsRequest created with false. It then builds an animation object, posts a
 * sound event and starts a coroutine that shows the battle stats screen once that animation stops.
 */
using Fabric;
using Simulation;
using Svelto.Command;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;
using System.Collections;
using UnityEngine;

internal sealed class LoseBattleCommand : ICommand
{
    [Inject]
    public CommandBuilder Session
    {
        private get;

        set;
    }

    [Inject]
    public IGameObjectFactory GameObjectFactory
    {
        private get;

        set;
    }

    [Inject]
    public GameStateService GameStateService
    {
        private get;

        set;
    }

    [Inject]
    public IGuiNavigator ScreenService
    {
        private get;

        set;
    }

    [Inject]
    public BoolSignal HudService
    {
        private get;

        set;
    }

    [Inject]
    internal AimPointTicker MachineService
    {
        private get;

        set;
    }

    [Inject]
    internal IServiceRequestFactory ServiceRequestFactory
    {
        private get;

        set;
    }

    public void Execute()
    {
        this.GameStateService.RecordGameResult(GameStateResult.Lost);
        this.HudService.Raise(false);
        this.MachineService.ResumeAiming();
        var lobbyRequest = this.ServiceRequestFactory.Create<BattleStatsRequest, bool>(false);
        lobbyRequest.Execute();

        // The built object must carry an Animation component, because DelayExit reads it on every
        // frame.
        GameObject animObj = this.GameObjectFactory.Build(StringResolver.ResolveString(1518504864));
        EventManager.Instance.PostEvent(StringResolver.ResolveString(1518594943), EventAction.PlaySound);

        //Show the MP stats screen after the anim
        TaskRunner.Instance.Run(DelayExit(animObj.GetComponent<Animation>()), true);
    }

    //Delay showing stats screen until anim goes
    private IEnumerator DelayExit(Animation anim)
    {
        // Each null yield waits one frame per check, and if the animation is not playing at the
        // first check the screen is shown at once.
        while (anim.isPlaying)
        {
            yield return null;
        }

        this.ScreenService.ShowScreen(GuiScreens.BattleStatsScreen);
    }
}
