/*
 * Declares methods that return a Rigidbody and a player id for an object that can be cured.
 */
using UnityEngine;

namespace Simulation
{
    public interface ICurable
    {
        Rigidbody GetRigidbody();
        int GetPlayerId();
    }
}
