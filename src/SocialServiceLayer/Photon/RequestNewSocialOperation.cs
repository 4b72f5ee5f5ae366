/*
 * Defines byte codes for social operations, types and parameters, in explicitly numbered blocks
 * with gaps between them.
 */
using ExitGames.Client.Photon;
using Svelto.Command;
using Svelto.ServiceLayer;
using UnityEngine;

namespace SocialServiceLayer.Photon
{
	#region operations
    public enum SocialOperationCode : byte
	{
        InviteFriend = 0,
        AcceptFriend,
        DeclineFriend,
        RemoveFriend,
        RequestFriendList,
        CancelInvite,

        /// <summary>
        /// The friend block runs 0 to 5, and platoon invites restart at 10, making KickFromPlatoon
        /// 14.
        /// </summary>
        InviteToPlatoon = 10,
        AcceptPlatoonInvite,
        DeclinePlatoonInvite,
        LeavePlatoon,
        KickFromPlatoon,

        /// <summary>
        /// Restarts at 17, so DeclineAllPlatoonInvites is 20 before the settings block starts at
        /// 24.
        /// </summary>
        SetPlatoonMemberStatus = 17,
        GetPlatoonData,
        GetPlatoonInvites,
        DeclineAllPlatoonInvites,

        GetSettings = 24,
        SetSetting,
        
        StartFriendChat = 30,
	}

    public enum SocialTypeCode : byte
    {
        Friend = 0
    }

    public enum SocialParameterCode : byte
    {
        Guid = 0,
        UserName,
        IsOnline,
        Status,
        Count,
        FriendList,
        /// <summary>
        /// Pinned to 7, leaving 6 unused after FriendList at 5.
        /// </summary>
        UserList = 7,
        UserExists,
        InviteAccepted = 10,
        InQueue,
        UserName2,
        HasPremium = 15,
        PlatoonId,
        PlatoonLeader,
        StatusList,
        Settings = 30
    }
	#endregion
}
