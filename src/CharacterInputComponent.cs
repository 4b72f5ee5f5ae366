/*
 * Reports the first non-zero vertical or horizontal input to MachineSetup exactly once. The flag
 * is static, so it is shared by every instance, and ResetState leaves it set.
 */
using System;

sealed class CharacterInputComponent : ComponentBase2, IInputComponent, Svelto.ES.Legacy.IComponent
{
    static Boolean movementTriggered;

    public void HandleCharacterInput(InputCharacterData inputData)
    {
        if (!movementTriggered)
        {
            if (inputData[CharacterInputAxis.VERTICAL] != 0.0f || inputData[CharacterInputAxis.HORIZONTAL] != 0.0f)
            {
                MachineSetup.TrackFirstMovementInput();
                movementTriggered = true;
            }
        }
    }

    public void ResetState()
    {
    }
}
