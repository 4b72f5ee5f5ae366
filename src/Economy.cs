internal sealed class Economy : EventDispatcherFactoryBase
{
    private readonly SocialEventRegistrations _registrations = new SocialEventRegistrations();

    public FriendsSession Create()
    {
        return new SocialSession(_registrations, CubeDataSingleton.GetInstance().GetManager());
    }
}
