/// <summary>
/// Requests machine data when the framework finishes initialising, then passes the result to
/// MachineSetup or shows the service error window. IsAwaitingAnswer is true from the request until
/// either callback runs, and IsServiceReady reads the enabled flag of the last answer.
/// </summary>
sealed class MachineServiceStarter : Svelto.Context.IWaitForFrameworkInitialization
{
    bool _isWaitingForServices;
    ServiceData _serviceData;

    void Svelto.Context.IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        _isWaitingForServices = true;

        var retrieveMachineData = ServiceRequestFactory.
            Create<MachineDataRequest>().
            SetAnswer(
                new Svelto.ServiceLayer.ServiceAnswer<
                    ServiceData
                >(
                    serviceCallResultAction
                    , serviceCallErrorAction
                )
            );

        retrieveMachineData.Execute();
    }

    void serviceCallResultAction(ServiceData serviceData)
    {
        _isWaitingForServices = false;
        _serviceData = serviceData;
        MachineSetup.Initialise(_serviceData.machineData);
    }

    void serviceCallErrorAction(Svelto.ServiceLayer.ServiceBehaviour serviceBehaviour)
    {
        _isWaitingForServices = false;
        ErrorWindow.ShowServiceErrorWindow(serviceBehaviour);
    }

    /// <summary>
    /// Set through IoC injection, and it must be set before OnFrameworkInitialized builds the
    /// request.
    /// </summary>
    [Svelto.IoC.Inject]
    public Svelto.ServiceLayer.IServiceRequestFactory ServiceRequestFactory { private get; set; }

    public bool IsAwaitingAnswer()
    {
        return _isWaitingForServices;
    }

    public bool IsServiceReady()
    {
        return _serviceData.enabled;
    }
}
