/// <summary>
/// Tracks whether session data has been loaded. After injection, if the static session field is
/// null it sends a GetSessionRequest and becomes ready when the answer arrives; otherwise it is
/// ready at once. Because the field is static, later instances skip the request. IsReady returns
/// false until the answer is stored.
/// </summary>
internal sealed class SessionReadinessTracker : IDependencyInjectable {
    private static PlaceholderData sessionData;
    private bool isReady;
    private Svelto.ServiceLayer.IServiceRequestFactory serviceRequestFactory;
    void IDependencyInjectable.OnDependenciesInjected() {
        if (sessionData == null) {
            LoadSession();
        } else {
            isReady = true;
        }
    }
    [Svelto.IoC.Inject]
    public Svelto.ServiceLayer.IServiceRequestFactory ServiceRequestFactory {
        private get {
            return serviceRequestFactory;
        }
        set {
            serviceRequestFactory = value;
        }
    }
    public bool IsReady() {
        return isReady;
    }
    private void OnSessionLoaded(PlaceholderData data) {
        sessionData = data;
        isReady = true;
    }
    private void LoadSession() {
        Svelto.ServiceLayer.IServiceRequest request = ServiceRequestFactory.Create<GetSessionRequest>().SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<PlaceholderData>(new System.Action<PlaceholderData>(OnSessionLoaded)));
        request.Execute();
    }
}
