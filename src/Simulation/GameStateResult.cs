/*
 * Game end outcomes: Quit is 0, Won is 1 and Lost is 2.
 */
namespace Simulation
{
	public enum GameStateResult
	{
		Quit,
		Won,
		Lost,
	}
}
