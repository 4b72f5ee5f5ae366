using System;
using ExitGames.Client.Photon;

internal sealed class WeaponService : AnswerableServiceRequest, WeaponServiceRequest
{
    public WeaponService() : base(StringTableBase<StringTable>.Instance.GetString(StringTableBase<StringTable>.LoginError.Error), StringTableBase<StringTable>.Instance.GetString(StringTableBase<StringTable>.LoginError.UnknownError), 3)
    {
    }

    public override void Execute()
    {
        PhotonRequestQueue.GetInstance().Enqueue(new RequestHandler(this));
    }

    protected override byte GetOperationCode()
    {
        return 30;
    }

    protected override byte GetDefaultKind()
    {
        return 0;
    }

    protected override void ProcessResponse(OperationResponse response)
    {
        if (response.ReturnCode != 0)
        {
            throw new Exception(response.DebugMessage);
        }
    }
}
