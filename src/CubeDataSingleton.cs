/// <summary>
/// Shares one instance, created on the first GetInstance call and reused afterwards. Its
/// constructor sets the inherited sceneContext to a new CommandRouter. AddEntry queues handlers on
/// that router, and GetManager returns the same router.
/// </summary>
internal sealed class CubeDataSingleton : SingletonBase {
    private static CubeDataSingleton instance;
    private CubeDataSingleton() {
        sceneContext = new CommandRouter();
    }
    public static CubeDataSingleton GetInstance() {
        if (instance == null) {
            instance = new CubeDataSingleton();
        }
        return instance;
    }
    public void AddEntry(RequestHandler handler) {
        sceneContext.Enqueue(handler);
    }
    public CommandRouterBase GetManager() {
        return sceneContext;
    }
}
