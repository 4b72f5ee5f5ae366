using System;
using System.Security.Cryptography;
using System.Text;
using Svelto.DataStructures;

internal static class StringUtil
{
    public const string RegistrationUrlKey = "RegistrationURL";
    public const string ForgottenPasswordUrlKey = "ForgottenPasswordURL";

    public static string Encrypt(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }
        using (Aes aes = CreateCipher())
        {
            byte[] plain = Encoding.UTF8.GetBytes(text);
            return Convert.ToBase64String(aes.EncryptCbc(plain, aes.IV));
        }
    }

    public static string Decrypt(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }
        try
        {
            using (Aes aes = CreateCipher())
            {
                return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(text), aes.IV));
            }
        }
        catch (Exception exception) when (exception is FormatException || exception is CryptographicException)
        {
            Utility.Console.LogWarning("StringUtil.Decrypt: the stored value is not readable");
            return string.Empty;
        }
    }

    public static string GetRegistrationURL()
    {
        return GetUrl(RegistrationUrlKey);
    }

    public static string GetForgottenPasswordURL()
    {
        return GetUrl(ForgottenPasswordUrlKey);
    }

    public static bool ContainsAny(string text, string[] values)
    {
        for (int i = 0; i < values.Length; i++)
        {
            if (!string.IsNullOrEmpty(values[i]) && text.Contains(values[i]))
            {
                return true;
            }
        }
        return false;
    }

    private static string GetUrl(string key)
    {
        string url;
        return StorageReader.TryGetValue(key, out url) ? url : string.Empty;
    }

    private static Aes CreateCipher()
    {
        byte[] seed = Encoding.UTF8.GetBytes(Environment.MachineName + "|" + Environment.UserName);
        Aes aes = Aes.Create();
        aes.Key = SHA256.HashData(seed);
        aes.IV = MD5.HashData(seed);
        return aes;
    }

    public static string EnumListToString<T>(string separator, FasterList<T> values) where T : struct
    {
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < values.Count; i++)
        {
            if (i > 0)
            {
                builder.Append(separator);
            }
            builder.Append(values[i].ToString());
        }
        return builder.ToString();
    }
}
