using UnityEngine;

public class CubeInput : MonoBehaviour
{
    private const float AXIS_THRESHOLD = 0.01f;

    private IMachineControl _machineControl;

    public bool Forward { get; private set; }
    public bool Back { get; private set; }
    public bool Left { get; private set; }
    public bool Right { get; private set; }
    public bool Up { get; private set; }
    public bool Down { get; private set; }

    private void Update()
    {
        if (_machineControl == null)
        {
            _machineControl = gameObject.GetComponentInParent<IMachineControl>();
            if (_machineControl == null)
            {
                return;
            }
        }
        Forward = _machineControl.forwardAxis > AXIS_THRESHOLD;
        Back = _machineControl.forwardAxis < -AXIS_THRESHOLD;
        Right = _machineControl.horizontalAxis > AXIS_THRESHOLD;
        Left = _machineControl.horizontalAxis < -AXIS_THRESHOLD;
        Up = _machineControl.moveUpwards && _machineControl.moveDown == false;
        Down = _machineControl.moveDown && _machineControl.moveUpwards == false;
    }
}
