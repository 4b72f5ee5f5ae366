using ExitGames.Client.Photon;

internal abstract class PhotonRequestBase2 : ServiceRequestBase2
{
    private readonly PhotonApplicationType _application;

    protected PhotonRequestBase2(string errorTitle, string errorBody, PhotonApplicationType application) : base(errorTitle, errorBody, 0)
    {
        _application = application;
    }

    protected override byte GetDefaultKind()
    {
        return (byte)_application;
    }

    public override void Execute()
    {
        switch (_application)
        {
            case PhotonApplicationType.Social:
                CubeDataSingleton.GetInstance().AddEntry(new RequestHandler(this));
                break;
            case PhotonApplicationType.Chat:
                SharedContext.GetInstance().AddItem(new RequestHandler(this));
                break;
            default:
                PhotonRequestQueue.GetInstance().Enqueue(new RequestHandler(this));
                break;
        }
    }

    protected override void HandleResponse(OperationResponse response)
    {
        if (response.ReturnCode != 0)
        {
            serviceBehaviour.errorCode = response.ReturnCode;
            throw new System.Exception(response.DebugMessage);
        }
    }
}
