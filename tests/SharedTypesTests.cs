using Mothership;
using Simulation;
using Xunit;

public class SharedTypesTests
{
    [Fact]
    public void CompressedRotationRoundTripsThroughTheCompressor()
    {
        byte[] bytes = new CompressedRotation(5, 90f, -45f).Serialize();

        CompressedRotation copy = new CompressedRotation(bytes);

        Assert.Equal(3, bytes.Length);
        Assert.Equal(5, copy.id);
        Assert.InRange(copy.firstAngle, 90f - 1.5f, 90f + 1.5f);
        Assert.InRange(copy.secondAngle, -45f - 1.5f, -45f + 1.5f);
    }

    [Fact]
    public void PlacementRulesRegisterLookUpAndRemoveTargets()
    {
        PlacementRules rules = new PlacementRules();

        rules.AddTarget(TargetType.Player, 3);
        rules.AddTarget(TargetType.Player, 3);
        rules.AddTarget(TargetType.TeamBase, 4);

        Assert.True(rules.IsAlive(TargetType.Player, 3));
        Assert.False(rules.IsAlive(TargetType.TeamBase, 3));
        Assert.Equal(1, rules.GetCount(TargetType.Player));
        rules.Remove(TargetType.Player, 3);
        Assert.False(rules.IsAlive(TargetType.Player, 3));
    }

    [Fact]
    public void PlayerRosterRefusesASecondRecordForTheSameNameAndCountsTeamsOnce()
    {
        PlayerRosterService roster = new PlayerRosterService();

        Assert.True(roster.TryAddRecord(Record(1u), "Pilot"));
        Assert.False(roster.TryAddRecord(Record(0u), "pilot"));
        Assert.True(roster.TryAddRecord(Record(1u), "Ace"));
        Assert.Equal(new[] { 1 }, roster.GetDistinctIds());
    }

    private static MachineData Record(uint team)
    {
        return new MachineData("Pilot", "Pilot", null, 0, team, false, string.Empty, 0, null, null, ControlType.NotSet);
    }

    [Fact]
    public void LoadingIconStaysOnUntilEveryLoadIsDone()
    {
        LoadingIconPresenter presenter = new LoadingIconPresenter();

        presenter.NotifyLoading("garage");
        presenter.NotifyLoading("thumbnails");
        presenter.NotifyLoadingDone();

        Assert.True(presenter.isLoading);
        Assert.Equal("garage", presenter.currentReason);
        presenter.NotifyLoadingDone();
        Assert.False(presenter.isLoading);
    }

    [Fact]
    public void TheFirstGameResultWins()
    {
        GameStateService state = new GameStateService();

        state.SetGameResult(GameStateResult.Won);
        state.RecordGameResult(true);

        Assert.True(state.HasFinishedGame());
        Assert.Equal((int)GameStateResult.Won, state.GetResultCode());
    }

    [Fact]
    public void CubeEventsRegistryTellsASpawnFromARespawn()
    {
        CubeEventsRegistry registry = new CubeEventsRegistry();
        int spawned = 0;
        int respawned = 0;
        registry.Subscribe(data => spawned++);
        registry.AddOnTargetUpdated(data => respawned++);
        CubeChangedData machine = new CubeChangedData(7, "pilot", 0, true, null, false);

        registry.RegisterSpawnedTarget(machine);
        registry.RegisterSpawnedTarget(machine);
        registry.UnregisterPlayer(7, "pilot");
        registry.RegisterSpawnedTarget(machine);

        Assert.Equal(2, spawned);
        Assert.Equal(1, respawned);
    }
}
