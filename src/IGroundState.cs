internal interface IGroundState
{
    bool IsGrounded(int playerId);
}
