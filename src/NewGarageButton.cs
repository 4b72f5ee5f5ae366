/*
 * A component exposing an array of UILabel references named for new garage prices.
 */
using UnityEngine;

public sealed class NewGarageButton : MonoBehaviour
{
    public UILabel[] newGaragePriceLabel;
}
