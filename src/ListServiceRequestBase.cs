internal abstract class ListServiceRequestBase<T> : AnswerableRequest<T>
{
    protected ListServiceRequestBase(string errorTitle, string errorBody, int maxRetries) : base(errorTitle, errorBody, maxRetries)
    {
    }

    public override bool RequiresAuthentication()
    {
        return true;
    }

    protected override byte GetDefaultKind()
    {
        return 0;
    }

    public override void Execute()
    {
        PhotonRequestQueue.GetInstance().Enqueue(new RequestHandler(this));
    }
}
