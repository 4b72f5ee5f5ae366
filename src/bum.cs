using SocialServiceLayer.Photon;

internal abstract class bum : GuardedEventHandler
{
    public abstract SocialEventCode GetEventCode();
}
