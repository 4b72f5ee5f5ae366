/*
 * Builds an operation request, marked as needing authentication, with code 11. It carries the
 * injected label's text under parameter 2 and its highlighted flag under parameter 7. Inject must
 * run before CreateRequest, or the text is null and the flag false.
 */
using ExitGames.Client.Photon;
using System.Collections.Generic;
using Svelto.ServiceLayer;

sealed class ProfileUpdateRequest : PhotonRequestBase, 
                              IServiceRequest<LabelInfo>, 
                              IOperationRequest, IAnswerOnComplete
{
    string _text;
    bool _highlighted;

    public ProfileUpdateRequest() : base("EACInitRequest", "AnswerEACInit", 0)
    {
    }

    public override bool RequiresAuthentication()
    {
        return true;
    }

    protected override byte GetOperationCode()
    {
        return 11;
    }

    public void Inject(LabelInfo request)
    {
        _text = request.Text;
        _highlighted = request.Highlighted;
    }

    protected override OperationRequest CreateRequest()
    {
        var opReq = new OperationRequest();

        opReq.OperationCode = GetOperationCode();

        var props = new Dictionary<byte, object>();
        props.Add(2, _text);
        props.Add(7, _highlighted);

        opReq.Parameters = props;

        return opReq;
    }
}
