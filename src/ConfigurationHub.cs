using Svelto.DataStructures;

internal static class ConfigurationHub
{
    public static ReadOnlyDictionary<string, AvatarInfo> avatarInfos;
    public static int? ActiveSlotId;
    public static System.Collections.Generic.HashSet<int> SlotIds = new System.Collections.Generic.HashSet<int>();
    public static System.Collections.Generic.Dictionary<string, MachineData> Machines = new System.Collections.Generic.Dictionary<string, MachineData>();
    public static string CurrentLobbyGroupId;
    public static int? CurrentLobbyGroupFormationIndex;
    public static string CurrentLobbyGroupName;
    public static GameModeType? CurrentGameModeType;
    public static byte[] MyAvatarDataForEncryption;
    public static byte[] MyCharacterDataForEncryption;
    public static System.DateTime TimeOfAvatarReceipt;
}
