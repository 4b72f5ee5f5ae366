using UnityEngine;

namespace Simulation
{
    public interface IAimingVariablesComponent
    {
        Vector3 targetPoint { get; set; }
        Vector3 direction { get; set; }
        Vector3 autoAimPoint { get; set; }
        bool autoAimEnabled { get; set; }
        bool changingAimQuickly { get; set; }
        bool largeAimOffset { get; set; }
        bool isBlocked { get; set; }
        float sqrRotationVelocity { get; set; }
        float currHorizAngle { get; set; }
        float currVertAngle { get; set; }
        float targetHorizAngle { get; set; }
        float targetVertAngle { get; set; }
        Quaternion initialHorizRot { get; set; }
        Quaternion initialVertRot { get; set; }
    }
}
