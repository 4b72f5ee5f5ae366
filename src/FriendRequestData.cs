using System;

internal sealed class FriendRequestData
{
    public readonly ModerationAction penaltyType;
    public readonly string reason;
    public readonly DateTimeOffset date;

    public FriendRequestData(ModerationAction type, string text) : this(type, text, DateTimeOffset.UtcNow)
    {
    }

    public FriendRequestData(ModerationAction type, string text, DateTimeOffset issuedAt)
    {
        penaltyType = type;
        reason = text;
        date = issuedAt;
    }
}
