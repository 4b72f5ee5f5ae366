/*
 * Pool of damage arrows; all behaviour comes from ObjectPool.
 */
using UnityEngine;

public class DamageIndicatorArrowPool : ObjectPool<DamageIndicatorArrow>
{
}
