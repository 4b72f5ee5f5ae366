internal sealed class InputAssignmentButton
{
    public enum InputType
    {
        Keyboard,
        Mouse,
        Joypad
    }
}
