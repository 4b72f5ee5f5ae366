internal interface ILeaderboard
{
}
