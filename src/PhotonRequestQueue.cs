internal sealed class PhotonRequestQueue : SingletonBase
{
    private static PhotonRequestQueue _instance;

    private PhotonRequestQueue()
    {
        sceneContext = new AuthenticatedPeer();
    }

    public static PhotonRequestQueue GetInstance()
    {
        if (_instance == null)
        {
            _instance = new PhotonRequestQueue();
        }
        return _instance;
    }

    public void Enqueue(RequestHandler handler)
    {
        sceneContext.Enqueue(handler);
    }

    public void Flush()
    {
        sceneContext.ClearRequests();
    }
}
