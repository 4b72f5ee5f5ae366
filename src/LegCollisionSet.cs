using UnityEngine;

internal sealed class LegCollisionSet
{
}
