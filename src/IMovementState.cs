internal interface IMovementState
{
    bool IsJumpRequested();
    void ResetJumpRequest();
}
