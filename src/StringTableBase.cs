public abstract class StringTableBase<T> where T : StringTableBase<T>, new()
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new T();
            }
            return _instance;
        }
    }

    public static class Login
    {
        public const string CheckingCredentials = nameof(CheckingCredentials);
        public const string CheckingMaintenanceMode = nameof(CheckingMaintenanceMode);
        public const string Connecting = nameof(Connecting);
        public const string Downloading = nameof(Downloading);
        public const string GettingGarages = nameof(GettingGarages);
        public const string LoginAccepted = nameof(LoginAccepted);
        public const string LoginClick = nameof(LoginClick);
        public const string PasswordCannotBeEmpty = nameof(PasswordCannotBeEmpty);
        public const string UpdatingServers = nameof(UpdatingServers);
        public const string UsernameCannotBeEmpty = nameof(UsernameCannotBeEmpty);
        public const string ValidatingClientVersion = nameof(ValidatingClientVersion);
        public const string ValidatingUserInfo = nameof(ValidatingUserInfo);
    }

    public static class LoginError
    {
        public const string CloseButton = nameof(CloseButton);
        public const string Error = nameof(Error);
        public const string MaintenanceMessage = nameof(MaintenanceMessage);
        public const string QuitButton = nameof(QuitButton);
        public const string UnknownError = nameof(UnknownError);
    }
}
