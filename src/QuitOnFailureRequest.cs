using ExitGames.Client.Photon;
using UnityEngine;

abstract class QuitOnFailureRequest<T> : AnswerableRequest<T>
{
    public QuitOnFailureRequest(string header, string message, int code) : base(header, message, code)
    {
        serviceBehaviour.SetAlternativeBehaviour(Application.Quit, StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518573296)));
    }

    protected override byte GetDefaultKind()
    {
        return 0;
    }

    public override void Execute()
    {
        PhotonRequestQueue.GetInstance().Enqueue(new RequestHandler(this));
    }

    protected sealed override void HandleResponse(OperationResponse response)
    {
        if (response.ReturnCode == 125)
            throw new WebServices.QuitDueToMaintenanceException(response.DebugMessage);

        if (response.ReturnCode == 12)
            throw new EACException(response.DebugMessage);

        base.HandleResponse(response);
    }
}
