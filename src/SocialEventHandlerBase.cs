using SocialServiceLayer.Photon;

internal abstract class SocialEventHandlerBase : GuardedEventHandler
{
    public abstract SocialEventCode GetEventCode();
}
