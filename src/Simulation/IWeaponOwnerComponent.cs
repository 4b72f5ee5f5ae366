/*
 * Exposes a weapon's read-only owner id, owner team and machine id, plus flags for owned by me,
 * enemy and AI.
 */
using Svelto.ES.Legacy;
using UnityEngine;

namespace Simulation
{
    public interface IWeaponOwnerComponent
    {
        int ownerId { get; }
        int ownerTeam { get; }
        int machineId { get; }

        bool weaponOwnedByMe { get; }
        bool isEnemy { get; }
        bool ownedByAi { get; }
    }
}
