using System.Collections.Generic;
using ExitGames.Client.Photon;

internal abstract class CachedRequest<T> : QuitOnFailureRequest<T>
{
    protected CachedRequest(string header, string message, int code) : base(header, message, code)
    {
    }

    protected abstract bool TryGetCached(out T cached);

    protected override OperationRequest CreateRequest()
    {
        return new OperationRequest
        {
            Parameters = new Dictionary<byte, object>(),
            OperationCode = GetOperationCode()
        };
    }

    public override void Execute()
    {
        T cached;
        if (TryGetCached(out cached))
        {
            if (GetAnswer() != null && GetAnswer().succeed != null)
            {
                GetAnswer().succeed(cached);
            }
        }
        else
        {
            base.Execute();
        }
    }
}
