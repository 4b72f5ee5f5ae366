/// <summary>
/// Base for service requests that, when executed, queue a RequestHandler wrapping themselves in the
/// shared CubeDataSingleton rather than acting directly; their default kind is 0.
/// </summary>
internal abstract class AbstractActionCommand : AnswerableServiceRequest
{
	public AbstractActionCommand(string sender, string receiver, int id) : base(sender, receiver, id)
	{
		serviceBehaviour.SetAlternativeBehaviour(new System.Action(() =>
		{
		}), StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518578157)));
	}

	protected override byte GetDefaultKind()
	{
		return 0;
	}

	public override void Execute()
	{
		CubeDataSingleton.GetInstance().AddEntry(new RequestHandler(this));
	}
}
