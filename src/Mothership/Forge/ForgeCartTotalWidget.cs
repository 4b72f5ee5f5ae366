/*
 * Holds the cart total label and switches its colour between two inspector-set colours depending
 * on whether the balance is exceeded.
 */
using UnityEngine;

namespace Mothership.Forge
{
	public sealed class ForgeCartTotalWidget : MonoBehaviour
	{
		public UILabel totalRobits;
		public Color withinBalanceColour;
		public Color balanceExceededColour;
		
		public void OverBalance(bool isOver)
		{
			totalRobits.color = isOver ? balanceExceededColour : withinBalanceColour;
		}
	}
}
