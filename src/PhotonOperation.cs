/*
 * Base class for requests whose OperationRequest carries only operation code 0. Execute does not
 * send anything itself; it adds a RequestHandler wrapping this operation to the shared context.
 */
using ExitGames.Client.Photon;

abstract class PhotonOperation<T0> : QuitOnFailureRequest<T0>
{
    public PhotonOperation(string moduleId, string route, int serviceVersion) : base(moduleId, route, serviceVersion)
    {
        // Registers an empty callback together with a localized string as the service's
        // alternative behaviour.
        serviceBehaviour.SetAlternativeBehaviour(() =>
        {
        }, StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518578157)));
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override byte GetOperationCode()
    {
        return 0;
    }

    public override void Execute()
    {
        SharedContext.GetInstance().AddItem(new RequestHandler(this));
    }

    protected override OperationRequest CreateRequest()
    {
        OperationRequest request = new OperationRequest();
        // A subclass that overrides GetOperationCode changes the code set here.
        request.OperationCode = GetOperationCode();

        return request;
    }
}
