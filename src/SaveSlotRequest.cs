/*
 * Sends a slot id and its data with operation code 32, and on response writes that data into the
 * cached entry for the slot. Inject must run before the request is built. Completion sets
 * progress, raises the listeners with true, then marks the request done.
 */
using Svelto.Tasks;

internal sealed class SaveSlotRequest : PhotonRequestBase, ISaveSlotRequest
{
    uint slotId;
    byte[] slotData;
    event System.Action<bool> completed;
    bool done;
    float progressValue;

    public SaveSlotRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518562377), 0) { }

    protected override byte GetOperationCode() => (byte)32;

    public void Inject(ur request)
    {
        slotId = request.saveSlotId;
        slotData = request.jqg;
    }

    public bool isDone { get { return done; } }
    void SetDone(bool value) { done = value; }
    public float progress { get { return progressValue; } }
    void SetProgress(float value) { progressValue = value; }

    public IAbstractTask OnComplete(System.Action<bool> callback)
    {
        completed += callback;
        return this;
    }

    protected override ExitGames.Client.Photon.OperationRequest CreateRequest()
    {
        ExitGames.Client.Photon.OperationRequest request = new ExitGames.Client.Photon.OperationRequest();
        request.OperationCode = GetOperationCode();
        // Parameter 31 carries the id through Convert.ToInt32, which throws OverflowException for
        // ids above int.MaxValue; parameter 33 carries the data.
        System.Collections.Generic.Dictionary<byte, object> parameters = new System.Collections.Generic.Dictionary<byte, object>
        {
            [(byte)31] = System.Convert.ToInt32(slotId),
            [(byte)33] = slotData
        };
        request.Parameters = parameters;
        return request;
    }

    protected override void ProcessResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        // The cache changes only after the server answers, and the listeners run before isDone
        // turns true.
        GameCache.entriesByKey[slotId].aepl = slotData;
        SetProgress(1f);
        if (completed != null)
            completed(true);
        SetDone(true);
    }
}
