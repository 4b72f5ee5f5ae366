/*
 * Sends one service request at a time, built from a string. On success it refreshes several
 * dependent systems in a chain before handing the response to the caller. A flag marks a request
 * as in flight, and either outcome clears it. A failed response or a service error shows an error
 * window and calls the failure callback.
 */
using Svelto.ServiceLayer;
using System;

internal sealed class RequestController
{
    /// <summary>
    /// True while a request is outstanding. Request sets it after sending, and both answer handlers
    /// clear it.
    /// </summary>
    bool confirmation;

    IServiceRequestFactory _serviceRequestFactory;
    EarningsClaimService _session;
    GarageSlotPresenter _levelLoader;
    EnemyWaveSystem _uiController;
    CubeConfig _loadingScreen;

    [Svelto.IoC.Inject]
    internal IServiceRequestFactory ServiceRequestFactory
    {
        private get
        {
            return _serviceRequestFactory;
        }
        set
        {
            _serviceRequestFactory = value;
        }
    }

    [Svelto.IoC.Inject]
    internal EarningsClaimService Session
    {
        private get
        {
            return _session;
        }
        set
        {
            _session = value;
        }
    }

    [Svelto.IoC.Inject]
    internal GarageSlotPresenter LevelLoader
    {
        private get
        {
            return _levelLoader;
        }
        set
        {
            _levelLoader = value;
        }
    }

    [Svelto.IoC.Inject]
    internal EnemyWaveSystem UiController
    {
        private get
        {
            return _uiController;
        }
        set
        {
            _uiController = value;
        }
    }

    [Svelto.IoC.Inject]
    internal CubeConfig LoadingScreen
    {
        private get
        {
            return _loadingScreen;
        }
        set
        {
            _loadingScreen = value;
        }
    }

    public RequestController()
    {
    }

    public void Request(string queueData, Action<ServiceResponse> onSuccess, Action onFail)
    {
        // A call made while a request is outstanding is dropped: nothing is sent, and neither of
        // its callbacks is ever invoked.
        if (!confirmation)
        {
            ServiceRequest queueQueueStatusRequest = ServiceRequestFactory.Create<ServiceRequest, string>(queueData);

            queueQueueStatusRequest.SetAnswer(
                new ServiceAnswer<ServiceResponse>((result) => QueueQueueStatusRequest_onSuccess(result, onSuccess, onFail),
                (err) => QueueQueueStatusRequest_onFail(err, onFail)));

            queueQueueStatusRequest.Execute();
        }

        confirmation = true;
    }

    private void QueueQueueStatusRequest_onSuccess(ServiceResponse response, Action<ServiceResponse> resultCallback, Action errorCallback)
    {
        confirmation = false;
        if (response.IsSuccess())
        {
            // A message with a positive duration goes to Tracker.LogPriceEvent along with that
            // duration; any other message goes to Tracker.LogMarkerEvent.
            if (response.HasMessage())
            {
                string text = response.GetMessageText();
                float duration = response.GetMessageDuration();
                if (duration > 0)
                {
                    Tracker.LogPriceEvent(text, duration);
                }
                else
                {
                    Tracker.LogMarkerEvent(text);
                }
            }
            QueueQueueStatus(resultCallback, response);
        }
        else
        {
            // A response that arrived but reports failure gets a non-overlay window with a
            // localized title and the response's own error text.
            ErrorWindow.ShowErrorWindow(new GenericErrorData(StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518551412)), response.GetErrorText()), null, overlay: false);

            if (errorCallback != null)
            {
                errorCallback();
            }
        }
    }

    private void QueueQueueStatus(Action<ServiceResponse> resultCallback, ServiceResponse response)
    {
        // Runs as a fixed chain: the session load and remaining-time refresh come first, then the
        // cube counts, and only in that callback do the garage slots load. The caller's callback
        // runs last, inside QueueWhenReady, after SaveTargetSlotThen is called.
        Session.Load(null);
        UiController.RefreshRemainingTime(true);
        LoadingScreen.RefreshCubeCounts(() =>
        {
            LevelLoader.LoadGarageSlots();
            LevelLoader.QueueWhenReady(() =>
            {
                LevelLoader.SaveTargetSlotThen(null);
                if (resultCallback != null)
                {
                    resultCallback(response);
                }
            });
        });
    }

    private void QueueQueueStatusRequest_onFail(ServiceBehaviour err, Action errorCallback)
    {
        confirmation = false;
        // Service-level errors show an overlay window with the error's own title and body, unlike
        // the failed-response path.
        ErrorWindow.ShowErrorWindow(new GenericErrorData(err.errorTitle, err.errorBody), null, overlay: true);

        if (errorCallback != null)
        {
            errorCallback();
        }
    }
}
