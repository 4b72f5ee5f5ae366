using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class RobotColorDataRequest : QuitOnFailureRequest<byte[]>, IRobotColorDataRequest, IServiceRequest<NameIdPair>, IServiceRequest, IAnswerOnComplete<byte[]>
{
    private const byte UserNameParameter = 1;
    private const byte SlotIdParameter = 45;
    private const byte ColorDataParameter = 1;

    private NameIdPair _robot;

    public RobotColorDataRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518517737), 0)
    {
    }

    public void Inject(NameIdPair robot)
    {
        _robot = robot;
    }

    protected override byte GetOperationCode()
    {
        return (byte)Services.Web.Photon.WebServicesOperationCode.GetRobotColorData;
    }

    protected override OperationRequest CreateRequest()
    {
        return new OperationRequest
        {
            Parameters = new Dictionary<byte, object>
            {
                { UserNameParameter, _robot.name },
                { SlotIdParameter, (int)_robot.id }
            },
            OperationCode = GetOperationCode()
        };
    }

    protected override byte[] ParseResponse(OperationResponse response)
    {
        return (byte[])response.Parameters[ColorDataParameter];
    }
}
