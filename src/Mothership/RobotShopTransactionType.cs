/*
 * Robot shop pricing modes: full cost or subsidised cost.
 */
namespace Mothership
{
	public enum RobotShopTransactionType
	{
		FULL_COST,
		SUBSIDISED_COST
	}
}
