internal sealed class CursorController
{
    public bool isEditFieldInFocus;
}
