using Svelto.DataStructures;
using UnityEngine;

namespace Simulation
{
    public interface ITeslaTargetComponent
    {
        bool hasTarget { get; set; }
        TargetType targetType { get; set; }
        int playerId { get; set; }
        int machineId { get; set; }
        Vector3 hitPoint { get; set; }
        FasterList<Collider> targetColliders { get; }
    }
}
