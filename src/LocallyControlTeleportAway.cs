/*
 * An empty component, so attaching it runs no code of its own.
 */
using UnityEngine;

public sealed class LocallyControlTeleportAway : MonoBehaviour 
{
}
