/// <summary>
/// Holds a shared static instance whose scene context serves as the dispatcher, and Teardown
/// disconnects that context only when an instance exists.
/// </summary>
internal abstract class SingletonBase {
    protected static SingletonBase instance;
    protected PhotonBaseClient sceneContext;

    protected SingletonBase() {
    }

    static SingletonBase() {
    }

    public CommandRouterBase GetDispatcher() {
        return sceneContext;
    }

    public static void Teardown() {
        if (instance != null) {
            instance.sceneContext.Disconnect();
        }
    }
}
