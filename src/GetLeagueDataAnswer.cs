using System;

internal sealed class GetLeagueDataAnswer : ICloneable
{
    private readonly int _totalLeagues;
    private readonly int _leaguesRemaining;
    private readonly int _lowerLeagues;
    private readonly int _higherLeagues;

    public GetLeagueDataAnswer(int totalLeagues, int leaguesRemaining, int lowerLeagues, int higherLeagues)
    {
        _totalLeagues = totalLeagues;
        _leaguesRemaining = leaguesRemaining;
        _lowerLeagues = lowerLeagues;
        _higherLeagues = higherLeagues;
    }

    public object Clone()
    {
        return new GetLeagueDataAnswer(_totalLeagues, _leaguesRemaining, _lowerLeagues, _higherLeagues);
    }
}
