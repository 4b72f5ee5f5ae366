using System;

internal sealed class GroupServiceResponse
{
    public readonly string groupId;
    public readonly int formationIndex;
    public readonly string groupName;
    public readonly GameModeType gameMode;
    public readonly DateTime receivedAt;

    public GroupServiceResponse(string groupId, int formationIndex, string groupName, GameModeType gameMode, DateTime receivedAt)
    {
        this.groupId = groupId;
        this.formationIndex = formationIndex;
        this.groupName = groupName;
        this.gameMode = gameMode;
        this.receivedAt = receivedAt;
    }
}
