using UnityEngine;

namespace Simulation.SinglePlayer
{
    internal sealed class AIMachineDriver
    {
        private const float FULL_TURN_ANGLE = 45f;
        private const float DRIVE_ANGLE = 90f;

        private readonly AIMachineControl _control = new AIMachineControl();

        public IMachineControl GetMachineControl()
        {
            return _control;
        }

        public void Steer(Transform machine, Vector3 target)
        {
            Vector3 toTarget = Vector3.ProjectOnPlane(target - machine.position, Vector3.up);
            Vector3 forward = Vector3.ProjectOnPlane(machine.forward, Vector3.up);
            if (toTarget.sqrMagnitude <= 0f || forward.sqrMagnitude <= 0f)
            {
                _control.horizontalAxis = 0f;
                _control.forwardAxis = 0f;
                return;
            }
            float angle = Vector3.Angle(forward, toTarget);
            if (Vector3.Dot(Vector3.up, Vector3.Cross(forward, toTarget)) < 0f)
            {
                angle = -angle;
            }
            _control.horizontalAxis = Mathf.Clamp(angle / FULL_TURN_ANGLE, -1f, 1f);
            _control.forwardAxis = Mathf.Abs(angle) < DRIVE_ANGLE ? 1f : 0f;
        }
    }
}
