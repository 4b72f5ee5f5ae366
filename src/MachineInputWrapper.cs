using Simulation;
using Svelto.ES.Legacy;
using UnityEngine;

internal sealed class MachineInputWrapper : MonoBehaviour, IMachineControl, ComponentBase2, IInputComponent, IComponent
{
    public float horizontalAxis { get; set; }
    public float forwardAxis { get; set; }
    public bool moveUpwards { get; set; }
    public bool moveDown { get; set; }
    public bool pulseAR { get; set; }
    public bool toggleLight { get; set; }

    public void HandleCharacterInput(InputCharacterData input)
    {
        horizontalAxis = input.data[(int)CharacterInputAxis.HORIZONTAL];
        forwardAxis = input.data[(int)CharacterInputAxis.VERTICAL];
        moveUpwards = input.data[(int)CharacterInputAxis.JUMP] != 0f;
        moveDown = input.data[(int)CharacterInputAxis.CROUCH] != 0f;
        pulseAR = input.data[(int)CharacterInputAxis.PULSE_AR] != 0f;
        toggleLight = input.data[(int)CharacterInputAxis.TOGGLE_LIGHT] != 0f;
        IMachineInputComponent machineInput = GetComponent<IMachineInputComponent>();
        if (machineInput != null)
        {
            bool wasFiring = machineInput.fire1 > 0f;
            machineInput.fire1 = input.data[(int)CharacterInputAxis.FIRE_1];
            machineInput.fire2 = input.data[(int)CharacterInputAxis.FIRE_2];
            if (machineInput.fire1 > 0f && !wasFiring && machineInput.firePressed != null)
            {
                int fireAxis = (int)CharacterInputAxis.FIRE_1;
                machineInput.firePressed.Dispatch(ref fireAxis);
            }
        }
    }
}
