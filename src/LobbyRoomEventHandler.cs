/*
 * Turns a room event describing a lobby group into shared static configuration and a notification.
 * HandleRoomEvent first loads a PresetAvatarMap resource and throws if it is missing. It then
 * reads the group id, formation index, name and game mode from fixed parameter keys, and walks the
 * array of per-player hashtables to build one MachineData and one AvatarInfo per account name. The
 * results, together with slot ids and two encryption byte arrays, are written to ConfigurationHub
 * before Notify passes an AvatarChangedArgs onward. GetState always reports GameReady.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal sealed class LobbyRoomEventHandler : ActionNotifier<AvatarChangedArgs>, IEventHandler<AvatarChangedArgs>, IEventReceiver, IGameStateProvider
{
    public override LoginResult GetState()
    {
        return LoginResult.GameReady;
    }

    protected override void HandleRoomEvent(ExitGames.Client.Photon.EventData eventData)
    {
        ExitGames.Client.Photon.Hashtable avatarHashTable;
        PresetAvatarMap presetAvatarMap = UnityEngine.Resources.Load(StringResolver.ResolveString(1518580663)) as PresetAvatarMap;
        if (presetAvatarMap == null)
        {
            throw new Exception(StringResolver.ResolveString(1518595374));
        }

        var parameters = eventData.Parameters;
        var groupId = (string)parameters[(byte)6];
        var formationIndex = (int)parameters[(byte)7];
        var groupName = (string)parameters[(byte)8];
        var gameMode = (GameModeType)(int)parameters[(byte)1];

        var avatarHashTableList = (ExitGames.Client.Photon.Hashtable[])parameters[(byte)5];
        var inboundPlayerNames = new Dictionary<string, MachineData>(avatarHashTableList.Length);
        // SlotIds is replaced with a new set on every event, so ids from an earlier lobby do not
        // carry over.
        ConfigurationHub.SlotIds = (new HashSet<int>());
        var playersInCurrentLobby = new List<string>();
        var inboundPlayersList = new Dictionary<string, AvatarInfo>();
        // Each hashtable describes one player. Both dictionaries are keyed by account name, so a
        // repeated name makes Add throw ArgumentException.
        for (int i = 0; i < avatarHashTableList.Length; i++)
        {
            avatarHashTable = avatarHashTableList[i];
            var accountName = avatarHashTable[StringResolver.ResolveString(1518595342)].ToString();

            string avatarName = avatarHashTable[StringResolver.ResolveString(1518592753)].ToString();
            byte[] avatarData = (byte[])avatarHashTable[StringResolver.ResolveString(1518592737)];
            byte[] firstTimeData = (byte[])avatarHashTable[StringResolver.ResolveString(1518592727)];
            var ownerName = avatarHashTable[StringResolver.ResolveString(1518592711)].ToString();
            var userId = Convert.ToInt32(avatarHashTable[StringResolver.ResolveString(1518592693)]);
            var factionID = Convert.ToBoolean(avatarHashTable[StringResolver.ResolveString(1518592696)]);
            var supportData = (int[])avatarHashTable[StringResolver.ResolveString(1518592681)];

            var currentLocation = avatarHashTable[StringResolver.ResolveString(1518592667)].ToString();
            var portraitType = Convert.ToInt32(avatarHashTable[StringResolver.ResolveString(1518592649)]);

            // For a default avatar, the preset index is fixed at 0 and the byte data and gender
            // are read from the table. Otherwise the preset index is read, the data is null and
            // the gender is 0.
            var isDefaultAvatar = (bool)avatarHashTable[StringResolver.ResolveString(1518592627)];
            var presetAvatarIndex = isDefaultAvatar ? 0 : (int)avatarHashTable[StringResolver.ResolveString(1518592617)];
            byte[] szarData = isDefaultAvatar ? (byte[])avatarHashTable[StringResolver.ResolveString(1518592600)] : null;
            gp gender = (gp)(isDefaultAvatar ? (int)avatarHashTable[StringResolver.ResolveString(1518592560)] : 0);
            var levelModeAvatarData = new AvatarInfo(new AimState(isDefaultAvatar, presetAvatarIndex), new SyncRequestData(szarData, gender));

            inboundPlayersList.Add(accountName, levelModeAvatarData);

            var machineTeamValue = Convert.ToInt32(avatarHashTable[StringResolver.ResolveString(1518592553)]);

            // Only team values 0 and 1 map to a ControlType; any other value leaves NotSet.
            var playerSlotTeam = ControlType.NotSet;
            if (machineTeamValue == 0 || machineTeamValue == 1)
            {
                playerSlotTeam = (ControlType)machineTeamValue;
            }

            // The index stays 255 when the owner name is empty or matches the account name
            // case-insensitively. Otherwise each owner gets an index by first appearance, so
            // owners B, C, B give 0, 1, 0.
            int machineTeamIndex = 255;
            if (ownerName != null && ownerName.Length > 0 && string.Compare(accountName, ownerName, StringComparison.OrdinalIgnoreCase) != 0)
            {
                if (playersInCurrentLobby.Contains(ownerName))
                {
                    machineTeamIndex = playersInCurrentLobby.IndexOf(ownerName);
                }
                else {
                    playersInCurrentLobby.Add(ownerName);
                    machineTeamIndex = playersInCurrentLobby.Count - 1;
                }
            }

            inboundPlayerNames.Add(accountName, new MachineData(accountName, avatarName, avatarData, machineTeamIndex, (uint)userId, factionID, currentLocation, portraitType, supportData, firstTimeData, playerSlotTeam));

            // Each user id is added to SlotIds once. The player whose upper-cased account name
            // equals the logged-in username becomes ActiveSlotId.
            if(!ConfigurationHub.SlotIds.Contains(userId))
                ConfigurationHub.SlotIds.Add(userId);

            if (accountName.ToUpper() == Authentication.User.Instance().Username.ToUpper())
                ConfigurationHub.ActiveSlotId = userId;
        }

        // One UTC timestamp is taken and used for both the response object and ConfigurationHub,
        // so the two values agree.
        ConfigurationHub.TimeOfAvatarReceipt = DateTime.UtcNow;
        var obj = new GroupServiceResponse(groupId, formationIndex, groupName, gameMode, ConfigurationHub.TimeOfAvatarReceipt);
        ConfigurationHub.CurrentLobbyGroupId = groupId;
        ConfigurationHub.CurrentLobbyGroupFormationIndex = (int?)formationIndex;
        ConfigurationHub.CurrentLobbyGroupName = groupName;
        ConfigurationHub.CurrentGameModeType = (GameModeType?)gameMode;
        // Parameter key 10 goes to the avatar data and key 9 to the character data.
        ConfigurationHub.MyAvatarDataForEncryption = (byte[])parameters[(byte)10];
        ConfigurationHub.MyCharacterDataForEncryption = (byte[])parameters[(byte)9];
        ConfigurationHub.Machines = inboundPlayerNames;
        ConfigurationHub.avatarInfos = new Svelto.DataStructures.ReadOnlyDictionary<string, AvatarInfo>(inboundPlayersList);
        var ojb = new AvatarChangedArgs(inboundPlayerNames, obj, ConfigurationHub.avatarInfos);
        Notify(ojb);
    }

    /// <summary>
    /// Hands the callback to the base class through SetCallback.
    /// </summary>
    public void OnResponse(Action<AvatarChangedArgs> callBack)
    {
        SetCallback(callBack);
    }
}
