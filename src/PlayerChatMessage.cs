internal sealed class PlayerChatMessage : AbilityDescriptionBase, BlockableMessage
{
    public PlayerChatMessage(string senderName, int sendersRankType, bool isImportant, bool soloUpgradeState, bool muteState, bool isWhisper, string message, bool reassembled, AbilityKind snub, int snubRankType, bool isHidden)
        : base(senderName, sendersRankType, isImportant, soloUpgradeState, muteState, isWhisper, message, reassembled, snub, snubRankType, isHidden)
    {
    }

    public string GetName()
    {
        return descriptor.name;
    }
}
