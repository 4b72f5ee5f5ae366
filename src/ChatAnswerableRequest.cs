internal abstract class ChatAnswerableRequest : AnswerableServiceRequest
{
    protected ChatAnswerableRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518578258), 0)
    {
    }

    protected override byte GetDefaultKind()
    {
        return (byte)PhotonApplicationType.Chat;
    }

    public override void Execute()
    {
        SharedContext.GetInstance().AddItem(new RequestHandler(this));
    }
}
