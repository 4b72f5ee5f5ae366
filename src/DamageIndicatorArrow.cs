/*
 * Exposes the NGUI sprite assigned to one damage-direction arrow.
 */
using UnityEngine;

public class DamageIndicatorArrow : MonoBehaviour
{
	public UISprite sprite;

	public UISprite GetSprite()
	{
		return sprite;
	}
}
