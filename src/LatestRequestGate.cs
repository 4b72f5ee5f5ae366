/*
 * Lets only the most recent server request deliver its answer. Each Send stores the callbacks,
 * marks a request pending and bumps a counter; the answer callbacks carry the counter value from
 * their own Send and drop themselves if it no longer matches, so a newer Send or a Cancel silences
 * older replies.
 */
using System;
using Svelto.ServiceLayer;

internal sealed class LatestRequestGate
{
    private IServiceRequestFactory _serviceFactory;
    private bool _lastUpdateWasResponded;

    private Action<ServerResponse> _action;
    private Action<ServiceBehaviour> _onServiceBehaviour;
    private UInt32 _callbackInsurance;

    public LatestRequestGate( IServiceRequestFactory serviceFactory )
    {
        _serviceFactory = serviceFactory;
        SetUpdateChatRoom( false );
    }

    void SetUpdateChatRoom( bool set )
    {
        _lastUpdateWasResponded = set;
    }

    /// <summary>
    /// True from Send until its own answer or failure arrives, or until Cancel.
    /// </summary>
    public bool IsPending()
    {
        return _lastUpdateWasResponded;
    }

    void SetCallbackInsurance( UInt32 insurance )
    {
        this._callbackInsurance = insurance;
    }

    public UInt32 GetRequestId()
    {
        return this._callbackInsurance;
    }

    public void Send( RequestData requestData, Action<ServerResponse> action, Action<ServiceBehaviour> onServiceBehaviour )
    {
        _action = action;
        _onServiceBehaviour = onServiceBehaviour;
        SetUpdateChatRoom( true );

        // Say the counter is 4: this request is tagged 5. A later Send or Cancel moves it to 6, so
        // the reply tagged 5 fails the check and is dropped.
        UInt32 newInsurance = GetRequestId() + 1;
        SetCallbackInsurance( newInsurance );

        var request = _serviceFactory.Create<ServerRequest, RequestData>( requestData );

        request.SetAnswer( new ServiceAnswer<ServerResponse>(
            ( result ) => UpdateChatRoomRequestResult( result, newInsurance ),
            ( error ) => UpdateChatRoomRequestFailed( error, newInsurance ) ) );
        request.Execute();
    }

    public void Cancel()
    {
        SetUpdateChatRoom( false );
        // Bumping the counter makes any reply still in flight fail the check and be dropped.
        SetCallbackInsurance( GetRequestId() + 1 );
    }

    void UpdateChatRoomRequestResult( ServerResponse result, UInt32 insurance )
    {
        if ( insurance != GetRequestId() )
            return;

        SetUpdateChatRoom( false );
        // The pending flag is cleared before the callback, so the callback may call Send again.
        _action.Invoke( result );
    }

    void UpdateChatRoomRequestFailed( ServiceBehaviour error, UInt32 insurance )
    {
        if ( insurance != GetRequestId() )
            return;

        SetUpdateChatRoom( false );
        _onServiceBehaviour.Invoke( error );
    }
}
