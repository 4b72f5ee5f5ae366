/*
 * Fetches league data once and serves later requests from GameCache. Execute answers from the
 * cached GetLeagueDataAnswer when it exists, and otherwise lets the base class send operation 62.
 * ParseResponse reads four counts from the reply, stores them in the cache and hands the caller a
 * clone. Success, a cache hit and failure all end in Complete, which marks the task done, sets
 * progress to 1 and invokes the OnComplete callbacks with true.
 */
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using System;

internal sealed class LeagueDataRequest : QuitOnFailureRequest<GetLeagueDataAnswer>, IAnswerOnComplete<GetLeagueDataAnswer>, IAbstractGetLeagueDataService, Svelto.ServiceLayer.IServiceRequest, Svelto.Tasks.IAbstractTask, Svelto.Tasks.ITask
{
  private int totalLeagues;
  private int leaguesRemaining;
  private int lowerLeagues;
  private int higherLeagues;
  private Action<bool> onComplete;
  private bool done;
  private float currentProgress;

  public LeagueDataRequest()
    : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518565006), 0)
  {
  }

  public bool isDone
  {
    get
    {
      return this.done;
    }
  }

  private void SetDone(bool value)
  {
    this.done = value;
  }

  public float progress
  {
    get
    {
      return this.currentProgress;
    }
  }

  private void SetProgress(float value)
  {
    this.currentProgress = value;
  }

  [System.Runtime.CompilerServices.SpecialName]
  protected override byte GetOperationCode()
  {
    return (byte) 62;
  }

  /// <summary>
  /// Callbacks are combined with +=, so each registered one runs when Complete fires.
  /// </summary>
  public Svelto.Tasks.IAbstractTask OnComplete(Action<bool> callback)
  {
    this.onComplete += callback;
    return (Svelto.Tasks.IAbstractTask) this;
  }

  /// <summary>
  /// Clearing the cache makes the next Execute go to the server again.
  /// </summary>
  public void ClearCachedLeague()
  {
    GameCache.cachedAlq = (GetLeagueDataAnswer) null;
  }

  /// <summary>
  /// The request sends no parameters, only the operation code.
  /// </summary>
  protected override OperationRequest CreateRequest()
  {
    OperationRequest operationRequest = new OperationRequest();
    System.Collections.Generic.Dictionary<byte, object> dictionary = new System.Collections.Generic.Dictionary<byte, object>();
    operationRequest.Parameters = (System.Collections.Generic.Dictionary<byte, object>) dictionary;
    operationRequest.OperationCode = this.GetOperationCode();
    return operationRequest;
  }

  protected override GetLeagueDataAnswer ParseResponse(OperationResponse response)
  {
    // The counts arrive in a Photon Hashtable under parameter key 70. Each is converted with
    // Convert.ToInt32, which turns a null entry into 0.
    ExitGames.Client.Photon.Hashtable hashtable = (ExitGames.Client.Photon.Hashtable) ((System.Collections.Generic.Dictionary<byte, object>) response.Parameters)[(byte) 70];
    this.totalLeagues = Convert.ToInt32(hashtable[(object) StringResolver.ResolveString(1518564945)]);
    this.leaguesRemaining = Convert.ToInt32(hashtable[(object) StringResolver.ResolveString(1518564918)]);
    this.lowerLeagues = Convert.ToInt32(hashtable[(object) StringResolver.ResolveString(1518564887)]);
    this.higherLeagues = Convert.ToInt32(hashtable[(object) StringResolver.ResolveString(1518565374)]);
    GameCache.cachedAlq = new GetLeagueDataAnswer(this.totalLeagues, this.leaguesRemaining, this.lowerLeagues, this.higherLeagues);
    this.Complete();
    // Callers get a clone, so changes to the answer they receive do not reach the cached copy.
    return GameCache.cachedAlq.Clone() as GetLeagueDataAnswer;
  }

  public override void Execute()
  {
    if (GameCache.cachedAlq != null)
    {
      // The succeed callback is optional. Without an answer or a succeed handler, only completion
      // is signalled.
      if (this.GetAnswer() != null && this.GetAnswer().succeed != null)
      {
        GetLeagueDataAnswer answer = GameCache.cachedAlq.Clone() as GetLeagueDataAnswer;
        this.GetAnswer().succeed(answer);
      }
      this.Complete();
    }
    else
      base.Execute();
  }

  /// <summary>
  /// Marks the task done before the base failure handling runs. The OnComplete callbacks still
  /// receive true in this case.
  /// </summary>
  protected override void OnRequestFailed(System.Exception exception)
  {
    this.Complete();
    base.OnRequestFailed(exception);
  }

  private void Complete()
  {
    this.SetDone(true);
    this.SetProgress(1f);
    if (this.onComplete == null)
      return;
    this.onComplete(true);
  }
}
