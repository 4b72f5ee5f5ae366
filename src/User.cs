using System.Collections.Generic;

namespace Authentication
{
    public sealed class User
    {
        private static User _instance;

        public string Username { get; private set; }
        public string Token { get; private set; }
        public string Email { get; private set; }
        public bool IsTL { get; private set; }
        public List<object> Privileges { get; private set; }
        public string SessionId { get; set; }

        public static User Instance()
        {
            if (_instance == null)
            {
                _instance = new User();
            }
            return _instance;
        }

        public static void Initialize(string username, string token, string email, bool isTL, List<object> privileges)
        {
            _instance = new User
            {
                Username = username,
                Token = token,
                Email = email,
                IsTL = isTL,
                Privileges = privileges
            };
        }

        public static void Logout()
        {
            _instance = null;
        }
    }
}
