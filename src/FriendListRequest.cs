/*
 * Sends a friend invite for one name over Photon and, when the server answers, records that name
 * as InviteSent in the shared invite list. Inject must run before execution, because CreateRequest
 * puts the stored name under parameter key 1. ParseResponse reads the name back from key 1 of the
 * reply. The parsed result is a read-only view of the whole invite list, or null when that list is
 * not loaded yet.
 */
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed class FriendListRequest : DefaultAlternativeService<IList<Friend>>, IServiceRequest<string>, IAnswerOnComplete<IList<Friend>>, SendFriendInviteRequest, IServiceRequest
{
    private string friendName;

    public FriendListRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518517381), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 0;
    }

    public void Inject(string a)
    {
        this.friendName = a;
    }

    protected override OperationRequest CreateRequest()
    {
        OperationRequest operationRequest = new OperationRequest();
        operationRequest.OperationCode = GetOperationCode();
        Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
        dictionary[(byte)1] = this.friendName;
        operationRequest.Parameters = dictionary;
        return operationRequest;
    }

    protected override IList<Friend> ParseResponse(OperationResponse a)
    {
        NameFilter filter = new NameFilter();
        // The name is taken from the reply, not from the stored field, and is captured in the
        // filter that both lookups use.
        filter.targetName = (string)((Dictionary<byte, object>)a.Parameters)[(byte)1];
        if (InviteRegistry.Invites != null)
        {
            // A new name is appended with InviteSent; for a name already listed, a warning is
            // logged and the first match is switched to InviteSent, so no duplicate entry is
            // added.
            if (!InviteRegistry.Invites.Exists(new Predicate<Friend>(filter.MatchesNameForAdd)))
            {
                InviteRegistry.Invites.Add(new Friend(filter.targetName, FriendStatus.InviteSent));
            }
            else
            {
                Utility.Console.LogWarning(StringResolver.ResolveString(1518517368));
                InviteRegistry.Invites.First<Friend>(new Func<Friend, bool>(filter.MatchesNameForInvite)).SetPresence(FriendStatus.InviteSent);
            }
            return InviteRegistry.Invites.AsReadOnly();
        }
        else
        {
            // With no invite list yet, a FetchItemListRequest is run with this request's answer
            // handler, and this call returns null.
            Utility.Console.LogWarning(StringResolver.ResolveString(1518517284));
            new FetchItemListRequest().SetAnswer(GetAnswer()).Execute();
            return null;
        }
    }

    private sealed class NameFilter
    {
        internal string targetName;

        public NameFilter()
        {
        }

        internal bool MatchesNameForAdd(Friend a)
        {
            return a.GetName() == this.targetName;
        }

        internal bool MatchesNameForInvite(Friend a)
        {
            return a.GetName() == this.targetName;
        }
    }
}
