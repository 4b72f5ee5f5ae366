using System;
using System.Security.Cryptography;

internal static class EasyAntiCheatClient
{
    private static byte[] _userToken;

    public static void WaitForReady(Action onReady, Action<string> onError)
    {
        try
        {
            GetUserToken();
        }
        catch (CryptographicException exception)
        {
            onError(exception.Message);
            return;
        }
        onReady();
    }

    public static byte[] GetUserToken()
    {
        if (_userToken == null)
        {
            _userToken = RandomNumberGenerator.GetBytes(32);
        }
        return (byte[])_userToken.Clone();
    }
}
