/*
 * Declares a healer's contract: initialisation, an active check, a position, one cylinder
 * FusionShieldCollider and an array of sphere ones.
 */
using UnityEngine;

namespace Simulation
{
    public interface IHealer {
        void InitHealer();
        bool IsActive();
        Vector3 GetPosition();
        FusionShieldCollider GetCylinder();
        FusionShieldCollider[] GetSpheres();
    }
}
