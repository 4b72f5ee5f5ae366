/*
 * Service request with operation code 10 that sends an invite for a group, built from data
 * injected beforehand. It then updates the shared group in InviteRegistry with the invited member
 * and returns a copy of that group.
 */
using ExitGames.Client.Photon;
using UnityEngine;

internal sealed class GroupInviteRequest : DefaultAlternativeService<ItemGroup2>, Svelto.ServiceLayer.IAnswerOnComplete<ItemGroup2>, Svelto.ServiceLayer.IServiceRequest<cci>, IGroupInviteRequest, Svelto.ServiceLayer.IServiceRequest {
    private cci __mRequest;

    public GroupInviteRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518517737), (byte)0)
    {
        return;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override byte GetOperationCode()
    {
        return 10;
    }

    /// <summary>
    /// Inject must be called before the request runs, because both CreateRequest and ParseResponse
    /// read __mRequest.
    /// </summary>
    public void Inject(cci request)
    {
        this.__mRequest = request;
        return;
    }

    protected override OperationRequest CreateRequest()
    {
        OperationRequest request;
        request = new OperationRequest();
        request.OperationCode = this.GetOperationCode();
        request.Parameters = new System.Collections.Generic.Dictionary<byte, object>();
        request.Parameters[(byte)1] = this.__mRequest.aeed;
        request.Parameters[(byte)15] = this.__mRequest.aeee;
        return request;
    }

    protected override ItemGroup2 ParseResponse(OperationResponse response)
    {
        string name;
        string invitedName;
        name = (string)response.Parameters[(byte)16];
        invitedName = (string)response.Parameters[(byte)1];
        
        // A new group, named from parameter 16 and seeded with aeec in the Ready state, replaces
        // the active group when there is none or when the active one is not custom. A custom group
        // is kept and only extended.
        if (InviteRegistry.ActivePlatoon == null || !InviteRegistry.ActivePlatoon.IsCustom()) {
            InviteRegistry.ActivePlatoon = new ItemGroup2(name, this.__mRequest.aeec);
            InviteRegistry.ActivePlatoon.AddItem(new auj(this.__mRequest.aeec, auj.auk.Ready));
        }
        // The invited member from parameter 1 is appended in the Invited state in both cases.
        InviteRegistry.ActivePlatoon.AddItem(new auj(invitedName, auj.auk.Invited));
        // Returns a clone, not the registry's own instance.
        return (ItemGroup2)InviteRegistry.ActivePlatoon.Clone();
    }
}
