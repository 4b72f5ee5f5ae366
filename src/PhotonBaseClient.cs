using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;

internal abstract class PhotonBaseClient : IPhotonPeerListener, CommandRouterBase
{
    private const byte CookieParameterCode = 0;
    private const byte RoomNameParameterCode = 255;
    private const byte ActorNumberParameterCode = 254;
    private const byte JoinModeParameterCode = 215;
    private const byte RoomPropertiesParameterCode = 248;
    private const byte JoinOrCreateMode = 1;
    private const byte MaxPlayersPropertyKey = 255;
    private const byte IsVisiblePropertyKey = 254;
    private const byte IsOpenPropertyKey = 253;

    private enum State
    {
        Disconnected,
        Connecting,
        LoggingIn,
        LoggedIn
    }

    private sealed class PendingRequest
    {
        public IPhotonOperation operation;
        public OperationRequest request;
        public long sentAt;
        public int resends;
    }

    private readonly PhotonPeer _peer;
    private readonly bool _sendReliable;
    private readonly Stopwatch _clock = Stopwatch.StartNew();
    private readonly Queue<IPhotonOperation> _queued = new Queue<IPhotonOperation>();
    private readonly List<PendingRequest> _pending = new List<PendingRequest>();
    private readonly List<IMessageListener> _observers = new List<IMessageListener>();
    private readonly List<ObservableBase> _eventHandlers = new List<ObservableBase>();
    private readonly SmartWeakEvent.FastSmartWeakEvent<EventHandler> _connectedEvent = new SmartWeakEvent.FastSmartWeakEvent<EventHandler>();
    private readonly SmartWeakEvent.FastSmartWeakEvent<EventHandler> _disconnectedEvent = new SmartWeakEvent.FastSmartWeakEvent<EventHandler>();

    private State _state = State.Disconnected;
    private long _stateSince;
    private long _nextConnectAt;
    private long _loginSentAt = -1;
    private long _loginRetryAt = -1;
    private long _requirementsWaitSince = -1;
    private int _loginAttempts;
    private int _serviceGeneration;
    private int _lastServicedFrame = -1;
    private bool _connectRequested;

    protected PhotonBaseClient(ConnectionProtocol protocol, bool sendReliable)
    {
        _peer = new PhotonPeer(this, protocol);
        _sendReliable = sendReliable;
    }

    protected abstract string _charLoginRequirementsFailedErrorMessage { get; }

    protected abstract string _loginCharacterFailedErrorMessage { get; }

    protected abstract string _loginName { get; }

    protected abstract string _connectionFailedErrorMessage { get; }

    protected abstract int _DisconnectTimeout_InMilliseconds { get; }

    protected abstract int _charLoadTimeOut_InMilliseconds { get; }

    protected abstract int _OperationTimeoutTime_InMilliseconds { get; }

    protected abstract int _loginRetryDelay_InMilliseconds { get; }

    protected abstract int _loginTimeoutCount { get; }

    protected abstract float _loginTimeoutTime_InSeconds { get; }

    protected abstract byte _maxResendsBeforeDisconnect { get; }

    protected abstract byte _loginOperationCode { get; }

    protected abstract int _loginTimeout_InMilliseconds { get; }

    public void Enqueue(RequestHandler handler)
    {
        IPhotonOperation operation = handler;
        _queued.Enqueue(operation);
        if (_state == State.LoggedIn)
        {
            SendQueued();
        }
        EnsureServiced();
    }

    public void ClearRequests()
    {
        _queued.Clear();
        _pending.Clear();
    }

    public void Disconnect()
    {
        ClearRequests();
        _connectRequested = false;
        if (_state != State.Disconnected || _peer.PeerState != PeerStateValue.Disconnected)
        {
            Shutdown();
        }
    }

    public void AddObserver(IMessageListener observer)
    {
        if (!_observers.Contains(observer))
        {
            _observers.Add(observer);
        }
    }

    public bool HasObservers()
    {
        return _observers.Count > 0;
    }

    public void RemoveObserver(IMessageListener observer)
    {
        _observers.Remove(observer);
    }

    protected bool IsPeerConnected()
    {
        return _state == State.LoggedIn;
    }

    protected SmartWeakEvent.FastSmartWeakEvent<EventHandler> GetStateEvent()
    {
        return _connectedEvent;
    }

    protected SmartWeakEvent.FastSmartWeakEvent<EventHandler> GetDisconnectEvent()
    {
        return _disconnectedEvent;
    }

    protected void RefreshEventRegistry()
    {
        _connectRequested = true;
        EnsureServiced();
    }

    public void AddEventHandler(ObservableBase handler)
    {
        _eventHandlers.Add(handler);
        RefreshEventRegistry();
    }

    public virtual void OnEvent(EventData eventData)
    {
        bool handled = false;
        foreach (ObservableBase handler in _eventHandlers.ToArray())
        {
            if ((byte)handler.GetState() == eventData.Code)
            {
                handler.Dispatch(eventData);
                handled = true;
            }
        }
        foreach (IMessageListener observer in _observers.ToArray())
        {
            ServiceHostBase host = observer as ServiceHostBase;
            handled = host != null && host.Dispatch(eventData) || handled;
        }
        if (!handled)
        {
            Utility.Console.Log(_loginName + " event " + eventData.Code + " has no handler");
        }
    }

    public virtual void OnOperationResponse(OperationResponse operationResponse)
    {
        if (_state == State.LoggingIn && _loginSentAt >= 0 && operationResponse.OperationCode == _loginOperationCode)
        {
            OnLoginResponse(operationResponse);
            return;
        }
        for (int i = 0; i < _pending.Count; i++)
        {
            if (_pending[i].request.OperationCode == operationResponse.OperationCode)
            {
                IPhotonOperation operation = _pending[i].operation;
                _pending.RemoveAt(i);
                operation.HandleResponse(operationResponse);
                return;
            }
        }
        if (operationResponse.ReturnCode != 0)
        {
            Utility.Console.LogException(new UnmanagedPhotonErrorException(_loginName + " operation " + operationResponse.OperationCode + " returned " + operationResponse.ReturnCode + ": " + operationResponse.DebugMessage));
        }
    }

    public void OnStatusChanged(StatusCode statusCode)
    {
        if (statusCode == StatusCode.Connect)
        {
            if (_state == State.Connecting)
            {
                OnConnected();
            }
            return;
        }
        if (statusCode == StatusCode.Disconnect && _state != State.Disconnected)
        {
            if (_state == State.LoggedIn)
            {
                _DisconnectWithError();
            }
            else
            {
                _ConnectFailed(new PhotonConnectionException(_connectionFailedErrorMessage + " (" + _loginName + ")"));
            }
        }
    }

    public void DebugReturn(DebugLevel level, string message)
    {
        if (level <= DebugLevel.WARNING)
        {
            Utility.Console.LogWarning(_loginName + ": " + message);
        }
        else
        {
            Utility.Console.Log(_loginName + ": " + message);
        }
    }

    protected virtual void _StartConnection()
    {
        string address;
        if (!StorageReader.TryGetValue(_loginName, out address) || string.IsNullOrEmpty(address))
        {
            _ConnectFailed(new PhotonConnectionException(_connectionFailedErrorMessage + " (" + _loginName + ")"));
            return;
        }
        _peer.DisconnectTimeout = _DisconnectTimeout_InMilliseconds;
        if (!_peer.Connect(address, _loginName))
        {
            _ConnectFailed(new PhotonConnectionException(_connectionFailedErrorMessage + " (" + _loginName + ")"));
            return;
        }
        SetState(State.Connecting);
    }

    protected virtual void _LoginWithCharacter()
    {
        if (_state != State.LoggingIn)
        {
            return;
        }
        if (!AreLoginRequirementsMet())
        {
            if (_requirementsWaitSince < 0)
            {
                _requirementsWaitSince = Now();
            }
            return;
        }
        _requirementsWaitSince = -1;
        OperationRequest login = new OperationRequest();
        login.OperationCode = _loginOperationCode;
        login.Parameters = new Dictionary<byte, object> { { CookieParameterCode, _cookieString() } };
        if (!_SendRequest(login, true))
        {
            _ConnectFailed(new PhotonConnectionException(_connectionFailedErrorMessage + " (" + _loginName + ")"));
            return;
        }
        _loginAttempts++;
        _loginSentAt = Now();
    }

    protected bool OpJoinOrCreateRoom(string roomName, int actorNumber, RoomOptions roomOptions)
    {
        ExitGames.Client.Photon.Hashtable roomProperties = new ExitGames.Client.Photon.Hashtable();
        if (roomOptions.CustomRoomProperties != null)
        {
            foreach (object key in roomOptions.CustomRoomProperties.Keys)
            {
                roomProperties[key] = roomOptions.CustomRoomProperties[key];
            }
        }
        roomProperties[MaxPlayersPropertyKey] = roomOptions.MaxPlayers;
        roomProperties[IsVisiblePropertyKey] = roomOptions.IsVisible;
        roomProperties[IsOpenPropertyKey] = roomOptions.IsOpen;
        OperationRequest join = new OperationRequest();
        join.OperationCode = _loginOperationCode;
        join.Parameters = new Dictionary<byte, object>
        {
            { RoomNameParameterCode, roomName },
            { ActorNumberParameterCode, actorNumber },
            { JoinModeParameterCode, JoinOrCreateMode },
            { RoomPropertiesParameterCode, roomProperties }
        };
        if (!_SendRequest(join, true))
        {
            return false;
        }
        _loginAttempts++;
        _loginSentAt = Now();
        return true;
    }

    protected void _ConnectFailed(Exception exception)
    {
        Utility.Console.LogWarning(_loginName + ": " + exception.Message);
        Shutdown();
        FailAll(exception);
    }

    protected bool _SendRequest(OperationRequest request, bool encrypt)
    {
        return _peer.OpCustom(request, _sendReliable, 0, encrypt);
    }

    protected virtual string _cookieString()
    {
        return Authentication.User.Instance().Token ?? string.Empty;
    }

    protected virtual void _DisconnectWithError()
    {
        Shutdown();
        FailAll(new WebServices.UnrecoverableWebServicesException(_connectionFailedErrorMessage + " (" + _loginName + ")"));
    }

    private static bool AreLoginRequirementsMet()
    {
        return !string.IsNullOrEmpty(Authentication.User.Instance().Token);
    }

    private void OnConnected()
    {
        SetState(State.LoggingIn);
        _loginAttempts = 0;
        _loginSentAt = -1;
        _loginRetryAt = -1;
        _requirementsWaitSince = -1;
        _LoginWithCharacter();
    }

    private void OnLoginResponse(OperationResponse response)
    {
        _loginSentAt = -1;
        if (response.ReturnCode != 0)
        {
            _ConnectFailed(new Exception(_loginCharacterFailedErrorMessage + " (" + _loginName + "): " + response.DebugMessage));
            return;
        }
        SetState(State.LoggedIn);
        _connectRequested = false;
        SendQueued();
        _connectedEvent.Raise(this, EventArgs.Empty);
    }

    private void SendQueued()
    {
        while (_queued.Count > 0 && _state == State.LoggedIn)
        {
            IPhotonOperation operation = _queued.Dequeue();
            OperationRequest request = operation.CreateRequest();
            if (_SendRequest(request, false))
            {
                _pending.Add(new PendingRequest { operation = operation, request = request, sentAt = Now() });
            }
            else
            {
                operation.HandleResult(false, new PhotonConnectionException(_connectionFailedErrorMessage + " (" + _loginName + ")"));
            }
        }
    }

    private void Shutdown()
    {
        bool wasLoggedIn = _state == State.LoggedIn;
        SetState(State.Disconnected);
        _loginSentAt = -1;
        _loginRetryAt = -1;
        _requirementsWaitSince = -1;
        _nextConnectAt = Now() + _loginRetryDelay_InMilliseconds;
        _peer.Disconnect();
        if (wasLoggedIn)
        {
            _disconnectedEvent.Raise(this, EventArgs.Empty);
        }
    }

    private void FailAll(Exception exception)
    {
        List<IPhotonOperation> failed = new List<IPhotonOperation>();
        for (int i = 0; i < _pending.Count; i++)
        {
            failed.Add(_pending[i].operation);
        }
        _pending.Clear();
        while (_queued.Count > 0)
        {
            failed.Add(_queued.Dequeue());
        }
        for (int i = 0; i < failed.Count; i++)
        {
            failed[i].HandleError(exception);
        }
    }

    private void EnsureServiced()
    {
        int frame = UnityEngine.Time.frameCount;
        if (_lastServicedFrame >= 0 && frame >= _lastServicedFrame && frame - _lastServicedFrame <= 1)
        {
            return;
        }
        _lastServicedFrame = frame;
        _serviceGeneration++;
        TaskRunner.Instance.Run(Service(_serviceGeneration));
    }

    private IEnumerator Service(int generation)
    {
        while (generation == _serviceGeneration)
        {
            _lastServicedFrame = UnityEngine.Time.frameCount;
            if (_state == State.Disconnected && _queued.Count == 0 && !_connectRequested && _peer.PeerState == PeerStateValue.Disconnected)
            {
                _lastServicedFrame = -1;
                yield break;
            }
            _peer.Service();
            Tick();
            yield return null;
        }
    }

    private void Tick()
    {
        long now = Now();
        switch (_state)
        {
            case State.Disconnected:
                if ((_queued.Count > 0 || _connectRequested) && _peer.PeerState == PeerStateValue.Disconnected && now >= _nextConnectAt)
                {
                    _StartConnection();
                }
                break;
            case State.Connecting:
                if (now - _stateSince > _loginTimeout_InMilliseconds)
                {
                    _ConnectFailed(new PhotonConnectionException(_connectionFailedErrorMessage + " (" + _loginName + ")"));
                }
                break;
            case State.LoggingIn:
                TickLogin(now);
                break;
            case State.LoggedIn:
                TickRequests(now);
                break;
        }
    }

    private void TickLogin(long now)
    {
        if (now - _stateSince > _loginTimeout_InMilliseconds)
        {
            _ConnectFailed(new PhotonConnectionException(_connectionFailedErrorMessage + " (" + _loginName + ")"));
            return;
        }
        if (_requirementsWaitSince >= 0)
        {
            if (AreLoginRequirementsMet())
            {
                _LoginWithCharacter();
            }
            else if (now - _requirementsWaitSince > _charLoadTimeOut_InMilliseconds)
            {
                _ConnectFailed(new Exception(_charLoginRequirementsFailedErrorMessage + " (" + _loginName + ")"));
            }
            return;
        }
        if (_loginSentAt >= 0 && now - _loginSentAt > (long)(_loginTimeoutTime_InSeconds * 1000f))
        {
            _loginSentAt = -1;
            if (_loginAttempts < _loginTimeoutCount)
            {
                _loginRetryAt = now + _loginRetryDelay_InMilliseconds;
            }
            else
            {
                _ConnectFailed(new Exception(_loginCharacterFailedErrorMessage + " (" + _loginName + ")"));
                return;
            }
        }
        if (_loginRetryAt >= 0 && now >= _loginRetryAt)
        {
            _loginRetryAt = -1;
            _LoginWithCharacter();
        }
    }

    private void TickRequests(long now)
    {
        for (int i = 0; i < _pending.Count; i++)
        {
            PendingRequest pending = _pending[i];
            if (now - pending.sentAt <= _OperationTimeoutTime_InMilliseconds)
            {
                continue;
            }
            if (pending.resends >= _maxResendsBeforeDisconnect || !_SendRequest(pending.request, false))
            {
                _DisconnectWithError();
                return;
            }
            pending.resends++;
            pending.sentAt = now;
        }
    }

    private void SetState(State state)
    {
        _state = state;
        _stateSince = Now();
    }

    private long Now()
    {
        return _clock.ElapsedMilliseconds;
    }
}
