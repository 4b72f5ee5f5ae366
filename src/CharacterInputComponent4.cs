/// <summary>
/// Calls MachineSetup.gti the first time any character input has a nonzero vertical or horizontal
/// axis. hasMoved is static and never reset, so this happens once for all instances, and ResetInput
/// does nothing.
/// </summary>
internal sealed class CharacterInputComponent4 : ComponentBase2, IInputComponent, Svelto.ES.Legacy.IComponent
{
    private static bool hasMoved;

    public void HandleCharacterInput(InputCharacterData input)
    {
        if (!hasMoved)
        {
            if (input[CharacterInputAxis.VERTICAL] != 0f || input[CharacterInputAxis.HORIZONTAL] != 0f)
            {
                MachineSetup.gti();
                hasMoved = true;
            }
        }
    }

    public void ResetInput()
    {
    }
}
