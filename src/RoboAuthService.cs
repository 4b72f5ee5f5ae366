/*
 * Signs players in against a web service by Steam session ticket or by name and password, and also
 * links, registers and migrates accounts and checks whether a name is free. Most public methods
 * pass an IEnumerator to TaskRunner.Instance.Run; the Steam flows first wait half a second and
 * fetch a session ticket as lowercase hex, and every flow then yields WaitForWebService.
 * WaitForWebService builds the URL from a stored server address and sends a GET, or a JSON POST
 * when a body is given. It waits for the response, hands the WWW to a callback and then disposes
 * it. Each callback reads the STATUS header and a.error, logs failures through RemoteLogger and
 * routes to the caller's result, success or failure delegates. The only shared state is a static
 * RSA provider, loaded once and used to encrypt the Authenticate password.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using MiniJSON;
using System.Security.Cryptography;

public static class RoboAuthService
{
    /// <summary>
    /// Used by ValidateUserTicket and holding only the key loaded in the static constructor;
    /// nothing here changes it afterwards.
    /// </summary>
    static readonly RSACryptoServiceProvider rsa;

    static RoboAuthService()
    {
        // Runs once, before the first use of any static member. If the key string fails to parse,
        // FromXmlString throws, and that access and every later one to the class fails with a
        // TypeInitializationException.
        rsa = new RSACryptoServiceProvider();

        rsa.FromXmlString(StringResolver.ResolveString(1518551739));
    }

    /// <summary>
    /// Writes the ticket into a 1024-byte buffer and renders only the first messageLength bytes as
    /// hex. For example, bytes 0x1A,0xFF become "1A-FF" from BitConverter, then "1aff" after the
    /// dashes are removed and the text is lowercased: two characters per byte.
    /// </summary>
    static string GetAuthSessionTicketHex()
    {
        int bufferSize = 1024;
        uint messageLength = 0;
        byte[] authTicket = new byte[bufferSize];

        // Throws before any Steamworks call. Callers run this inside an enumerator, so the
        // exception leaves the enumerator instead of reaching an onFailure delegate.
        if (!SteamSessionHub.GetSteamRetrieval().CanSteamBeUsed())
        {
            throw new Exception("Steam not initialized");
        }

        Utility.Console.Log("RoboAuthService.GetAuthSessionTicket");
        // messageLength receives the count of bytes actually written, which bounds the conversion
        // below; the handle this call returns is not kept.
        Steamworks.SteamUser.GetAuthSessionTicket(authTicket, bufferSize, out messageLength);

        return BitConverter.ToString(authTicket, 0, (int)messageLength).Replace("-", String.Empty).ToLowerInvariant();
    }

    /// <summary>
    /// The outcome arrives only through the delegates; if WaitForWebService finds no server
    /// address, none of them is called.
    /// </summary>
    public static void ValidateSteamUser(Action<Dictionary<string, object>> onResult, Action onSuccess, Action<Exception> onFailure)
    {
        TaskRunner.Instance.Run(
            ValidateSteamUserInternal(onResult, onSuccess, onFailure)
        );
    }

    /// <summary>
    /// Public, so another coroutine can also yield it directly. The ticket is fetched after the
    /// half-second wait, so the Steam check happens then and not at call time.
    /// </summary>
    public static IEnumerator ValidateSteamUserInternal(Action<Dictionary<string, object>> onResult, Action onSuccess, Action<Exception> onFailure)
    {
        Exception exception = null;

        yield return new WaitForSeconds(0.5f);

        string encryptedUserTicket = GetAuthSessionTicketHex();

        Utility.Console.Log("RoboAuthService.ValidateSteamUserInternal...");

        // This one exception object goes to onFailure on every generic failure path of this
        // request.
        exception = new Exception("Could not authenticate session the Steam user.\nTry logging out of the game and logging back in.");

        yield return WaitForWebService(
            url: "step1/ValidateSteamUser",
            post: new Dictionary<string, object>
            {
                {"t", encryptedUserTicket}
            },
            callback: delegate(WWW a)
            {
                // STATUS holds the HTTP status line, so tests use Contains on text such as
                // "HTTP/1.1 200 OK". With an error, a 403 or one other listed status is logged and
                // still calls onSuccess, and any other status calls onFailure. Without an error,
                // only a 200 parses the body for onResult.
                if (a.responseHeaders.ContainsKey("STATUS"))
                {
                    if (a.error != null)
                    {
                        if (a.responseHeaders["STATUS"].Contains("403 Forbidden"))
                        {
                            RemoteLogger.LogErrorCached("RoboAuthService", StringResolver.ResolveString(1518554449) + a.responseHeaders["STATUS"], null, null);

                            onSuccess();
                        }
                        else if (a.responseHeaders["STATUS"].Contains(StringResolver.ResolveString(1518553106)))
                        {
                            RemoteLogger.LogErrorCached("RoboAuthService", StringResolver.ResolveString(1518554449) + a.responseHeaders["STATUS"], null, null);

                            onSuccess();
                        }
                        else
                        {
                            RemoteLogger.LogErrorCached("RoboAuthService", "Unknown error validating Steam user: " + a.responseHeaders["STATUS"], null, null);

                            onFailure(exception);
                        }
                    }
                    else if (a.responseHeaders["STATUS"].Contains("200 OK"))
                    {
                        // A body that is not a JSON object yields null, and onResult still
                        // receives that null.
                        var result = Json.Deserialize(Encoding.UTF8.GetString(a.bytes)) as Dictionary<string, object>;

                        onResult(result);
                    }
                    else
                    {
                        RemoteLogger.LogErrorCached("RoboAuthService", "Unknown error validating Steam user: " + a.responseHeaders["STATUS"], null, null);

                        onFailure(exception);
                    }
                }
                else
                {
                    // With no status line at all, usually because no response arrived, the request
                    // counts as a failure.
                    RemoteLogger.LogErrorCached("RoboAuthService", StringResolver.ResolveString(1518551802), null, null);

                    onFailure(exception);
                }
            }
        );
    }

    /// <summary>
    /// Looks up the current Steam ID with a GET, so there is no ticket and no delay. A 200 goes to
    /// onLinkedResult, a 404 with an object body goes to onLinkableResult, and every other case
    /// goes to onFailure.
    /// </summary>
    public static void FindSteamUser(Action<Dictionary<string, object>> onLinkedResult, Action<Dictionary<string, object>,bool> onLinkableResult, Action<Exception> onFailure)
    {
        Utility.Console.Log("RoboAuthService.FindSteamUser");
        Exception exception = new Exception("Could not find the Steam user.\nTry logging out of the game and logging back in.");

        TaskRunner.Instance.Run(
            WaitForWebService(
                url: "step1/FindSteamUser/" + Steamworks.SteamUser.GetSteamID(),
                post: null,
                callback: delegate(WWW a)
                {
                    if (a.responseHeaders.ContainsKey("STATUS"))
                    {
                        if (a.responseHeaders["STATUS"].Contains("200 OK"))
                        {
                            var result = Json.Deserialize(Encoding.UTF8.GetString(a.bytes));

                            // The "as" cast passes null when the body is not a JSON object.
                            onLinkedResult(result as Dictionary<string, object>);
                        }
                        else if (a.responseHeaders["STATUS"].Contains("404 Not Found"))
                        {
                            // Here a 404 is an expected outcome that carries data, as long as the
                            // body parses to an object.
                            var deserialized = Json.Deserialize(Encoding.UTF8.GetString(a.bytes)) as Dictionary<string, object>;

                            if (deserialized == null)
                            {
                                RemoteLogger.LogErrorCached("RoboAuthService", "Unknown error finding Steam user: " + a.responseHeaders["STATUS"], null, null);

                                onFailure(exception);
                                return;
                            }
                            
                            // LinkRequired must be present and be a JSON boolean. A missing key
                            // throws KeyNotFoundException inside the callback, and another type
                            // throws InvalidCastException. A LinkableToPlayers value that is not
                            // an object arrives as null.
                            onLinkableResult(deserialized["LinkableToPlayers"] as Dictionary<string, object>, (bool)deserialized["LinkRequired"]);
                        }
                        else
                        {
                            RemoteLogger.LogErrorCached("RoboAuthService", "Unknown error finding Steam user: " + a.responseHeaders["STATUS"], null, null);

                            onFailure(exception);
                        }
                    }
                    else
                    {
                        // Reached only when STATUS is absent, so the fallback text is what gets
                        // logged.
                        RemoteLogger.LogErrorCached("RoboAuthService",
                            (a.responseHeaders != null && a.responseHeaders.ContainsKey("STATUS")
                                ? a.responseHeaders["STATUS"]
                                : "Error connecting to web service to find the steam user."), null, null);

                        onFailure(exception);
                    }
                }
                ),
            true
        );
    }

    public static void RegisterSteamUser(string username, Action<Dictionary<string, object>> onSuccess, Action<string> onFailureWithReason, Action<Exception> onFailure)
    {
        TaskRunner.Instance.Run(
            RegisterSteamUserInternal(username, onSuccess, onFailureWithReason, onFailure)
        );
    }

    /// <summary>
    /// Has the same shape as the validate flow: it waits, fetches the ticket, then posts the ticket
    /// with the requested player name.
    /// </summary>
    static IEnumerator RegisterSteamUserInternal(string username, Action<Dictionary<string, object>> onSuccess, Action<string> onFailureWithReason, Action<Exception> onFailure)
    {
        Exception exception = null;

        yield return new WaitForSeconds(0.5f);

        string encryptedUserTicket = GetAuthSessionTicketHex();
        // Comes from the same string-table entry as the fallback reason below, so the generic
        // failure and that reason show the same text.
        exception = new Exception(StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518554238)));

        Utility.Console.Log("RoboAuthService.RegisterSteamUserInternal..");

        yield return WaitForWebService(
            url: "step1/RegisterSteamUser",
            post: new Dictionary<string, object>
            {
                {"t", encryptedUserTicket},
                {"PlayerName", username}
            },
            callback: delegate(WWW a)
            {
                if (a.responseHeaders.ContainsKey("STATUS"))
                {
                    if (a.error != null)
                    {
                        // On error the body is still parsed to look for an explanation; an empty
                        // or non-object body leaves response null.
                        var response = Json.Deserialize(Encoding.UTF8.GetString(a.bytes)) as Dictionary<string, object>;
                        string reason;

                        // If the reason key is present, its value is put into a localized template
                        // by GetReplaceString; otherwise the generic localized text is used. The
                        // reason is built before the status is checked, although only two statuses
                        // use it.
                        if (response != null && response.ContainsKey(StringResolver.ResolveString(1518554174)))
                        {
                            reason = StringTableBase<StringTable>.Instance.GetReplaceString(
                                StringResolver.ResolveString(1518554146),
                                StringResolver.ResolveString(1518573204),
                                response[StringResolver.ResolveString(1518554174)].ToString());
                        }
                        else
                        {
                            reason = StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518554238));
                        }

                        // Only 403 and 459 reach onFailureWithReason; any other error status goes
                        // to onFailure with the generic exception.
                        if (a.responseHeaders["STATUS"].Contains("403 Forbidden"))
                        {
                            RemoteLogger.LogErrorCached("RoboAuthService", StringResolver.ResolveString(1518554112) + a.responseHeaders["STATUS"], null, null);

                            onFailureWithReason(reason);
                        }
                        else if (a.responseHeaders["STATUS"].Contains("459 OLD_CLIENT"))
                        {
                            RemoteLogger.LogErrorCached("RoboAuthService", StringResolver.ResolveString(1518554112) + a.responseHeaders["STATUS"], null, null);
                            
                            onFailureWithReason(reason);
                        }
                        else
                        {
                            RemoteLogger.LogErrorCached("RoboAuthService", "Unknown error registering steam user: " + a.responseHeaders["STATUS"], null, null);

                            onFailure(exception);
                        }
                    }
                    else if (a.responseHeaders["STATUS"].Contains("200 OK"))
                    {
                        var result = Json.Deserialize(Encoding.UTF8.GetString(a.bytes));

                        // A non-object body reaches onSuccess as null.
                        onSuccess(result as Dictionary<string, object>);
                    }
                    else
                    {
                        RemoteLogger.LogErrorCached("RoboAuthService", "Unknown error registering steam user: " + a.responseHeaders["STATUS"], null, null);
                        onFailure(exception);
                    }
                }
                else
                {
                    RemoteLogger.LogErrorCached("RoboAuthService", (a.responseHeaders != null 
                        && a.responseHeaders.ContainsKey("STATUS")
                        ? a.responseHeaders["STATUS"]
                        : "Error connecting to web service trying to register the steam user."), null, null);

                    onFailure(exception);
                }
            }
        );
    }

    /// <summary>
    /// Encrypts the UTF-8 bytes of its argument with the loaded RSA key and returns the result as
    /// Base64. The false argument selects PKCS#1 v1.5 padding, which is random, so the same input
    /// gives different output on each call. Input longer than the key's modulus length minus 11
    /// bytes makes Encrypt throw.
    /// </summary>
    static string ValidateUserTicket(string steamId)
    {
        byte[] decryptedSteamTicketBytes = rsa.Encrypt(Encoding.UTF8.GetBytes(steamId), false);

        return Convert.ToBase64String(decryptedSteamTicketBytes);
    }

    public static void Authenticate(string username, string password, Action<Dictionary<string, object>> onSuccess, Action<Exception> onFailure)
    {
        TaskRunner.Instance.Run(
            AuthenticateInternal(username, password, onSuccess, onFailure)
        );
    }

    /// <summary>
    /// Has no delay and no ticket. The password is encrypted while the post dictionary is built, on
    /// the enumerator's first step, so an encryption exception escapes the enumerator rather than
    /// reaching onFailure.
    /// </summary>
    static IEnumerator AuthenticateInternal(string username, string password, Action<Dictionary<string, object>> onSuccess, Action<Exception> onFailure)
    {
        Utility.Console.Log("RoboAuthService.AuthenticateInternal..");
        
        Exception exception = new Exception("Username or password was incorrect.");

        yield return WaitForWebService(
            url: "step1/Login",
            post: new Dictionary<string, object>
            {
                {"PlayerName", username},
                {"Password", ValidateUserTicket(password)},
                {"SendInventory", true}
            },
            callback: delegate(WWW a)
            {
                if (a.responseHeaders.ContainsKey("STATUS"))
                {
                    // 403 and 500 each get their own message. Other error statuses reuse the
                    // shared exception, whose text matches the 403 message.
                    if (a.error != null)
                    {
                        if (a.responseHeaders["STATUS"].Contains("403 Forbidden"))
                        {
                            RemoteLogger.LogErrorCached("RoboAuthService", StringResolver.ResolveString(1518553094) + a.responseHeaders["STATUS"], null, null);
                            onFailure(new Exception("Username or password was incorrect."));
                        }
                        else if (a.responseHeaders["STATUS"].Contains("500 Internal Server Error"))
                        {
                            RemoteLogger.LogErrorCached("RoboAuthService", StringResolver.ResolveString(1518553530) + a.responseHeaders["STATUS"], null, null);
                            onFailure(new Exception("Failed to login successfully.  Please try again.  Contact support if this problem persists."));
                        }
                        else
                        {
                            RemoteLogger.LogErrorCached("RoboAuthService", "Unknown error with username and password: " + a.responseHeaders["STATUS"], null, null);
                            onFailure(exception);
                        }
                    }
                    else if (a.responseHeaders["STATUS"].Contains("200 OK"))
                    {
                        var result = Json.Deserialize(Encoding.UTF8.GetString(a.bytes));
                        // A non-object body reaches onSuccess as null.
                        onSuccess(result as Dictionary<string, object>);
                    }
                    else
                    {
                        RemoteLogger.LogErrorCached("RoboAuthService", "Unknown error with username and password: " + a.responseHeaders["STATUS"], null, null);
                        onFailure(exception);
                    }
                }
                else
                {
                    RemoteLogger.LogErrorCached("RoboAuthService", a.responseHeaders != null
                        && a.responseHeaders.ContainsKey("STATUS")
                        ? a.responseHeaders["STATUS"]
                        : "[Could not access STATUS header]", null, null);
                    
                    onFailure(exception);
                }
            }
        );
    }

    public static void IsPlayerNameAvailable(string username, Action<string, bool> available, Action unavailable)
    {
        // A null name becomes empty, and EscapeDataString percent-encodes it for the query, so "a
        // b&c" becomes "a%20b%26c".
        var postUrl = String.Format("step1/IsPlayerNameAvailable?name={0}", Uri.EscapeDataString(username ?? String.Empty));

        TaskRunner.Instance.Run(
            WaitForWebService(
                url: postUrl,
                post: null,
                callback: delegate(WWW a)
                {
                    if (a.responseHeaders.ContainsKey("STATUS"))
                    {
                        // Any 200 calls available, with confirmed set to the server's
                        // NameConfirmed value; a non-200 status or a missing STATUS calls
                        // unavailable.
                        if (a.responseHeaders["STATUS"].Contains("200 OK"))
                        {
                            //available
                            var result = Json.Deserialize(Encoding.UTF8.GetString(a.bytes)) as Dictionary<string, object>;
                            // A non-object body gives false. An object without NameConfirmed
                            // throws KeyNotFoundException, and a non-boolean value throws
                            // InvalidCastException.
                            bool confirmed = result != null && (bool)result["NameConfirmed"];

                            available(username, confirmed);
                        }
                        else
                        {
                            unavailable();
                        }
                    }
                    else
                    {
                        unavailable();
                    }
                }
            ), 
            true
        );
    }

    public static void LinkToSteam(string username, string password, Action onSuccess, Action<Exception> onFailure)
    {
        TaskRunner.Instance.Run(
            LinkToSteamInternal(username, password, onSuccess, onFailure)
        );
    }

    /// <summary>
    /// Posts the session ticket with the name and password fields; only 403 and 409 errors get
    /// their own messages.
    /// </summary>
    static IEnumerator LinkToSteamInternal(string username, string password, Action onSuccess, Action<Exception> onFailure)
    {
        yield return new WaitForSeconds(0.5f);

        string encryptedUserTicket = GetAuthSessionTicketHex();

        Utility.Console.Log("RoboAuthService.LinkToSteamInternal...");

        var exception = new Exception("Could not link user account to Steam account.");

        yield return WaitForWebService(
            url: "step1/LinkToSteam",
            post: new Dictionary<string, object>
            {
                {"t", encryptedUserTicket},
                {"PlayerName", username},
                {"Password", password}
            },
            callback: delegate(WWW a)
            {
                if (a.responseHeaders.ContainsKey("STATUS"))
                {
                    if (a.error != null)
                    {
                        if (a.responseHeaders["STATUS"].Contains("403 Forbidden"))
                        {
                            RemoteLogger.LogErrorCached("RoboAuthService", StringResolver.ResolveString(1518555086) + a.responseHeaders["STATUS"], null, null);

                            onFailure(new Exception("Username or password was incorrect."));
                        }
                        else if (a.responseHeaders["STATUS"].Contains("409 Conflict"))
                        {
                            RemoteLogger.LogErrorCached("RoboAuthService", StringResolver.ResolveString(1518554984) + a.responseHeaders["STATUS"], null, null);
                            
                            onFailure(new Exception("This RoboCraft account has already been linked to a different Steam account.  Please contact support for this issue."));
                        }
                        else
                        {
                            RemoteLogger.LogErrorCached("RoboAuthService", "Unknown error with linking steam user: " + a.responseHeaders["STATUS"], null, null);
                            
                            onFailure(exception);
                        }
                    }
                    else if (a.responseHeaders["STATUS"].Contains("200 OK"))
                    {
                        onSuccess();
                    }
                    else if (a.responseHeaders["STATUS"].Contains(StringResolver.ResolveString(1518554321)))
                    {
                        onSuccess();
                    }
                    else
                    {
                        RemoteLogger.LogErrorCached("RoboAuthService", "Unknown error with linking steam user: " + a.responseHeaders["STATUS"], null, null);
                        onFailure(exception);
                    }
                }
                else
                {
                    RemoteLogger.LogErrorCached("RoboAuthService", a.responseHeaders != null
                        && a.responseHeaders.ContainsKey("STATUS")
                        ? a.responseHeaders["STATUS"]
                        : "Error linking user to steam account, STATUS is null", null, null);
                    
                    onFailure(exception);
                }
            }
        );
    }

    /// <summary>
    /// Calls callback once the request completes, whatever the response. The empty default delegate
    /// lets call sites omit the argument. If the server address is missing, callback is never
    /// called.
    /// </summary>
    public static void Migrate(string username, string password, Action callback = null)
    {
        callback = callback ?? delegate { };

        TaskRunner.Instance.Run(
            RoboAuthService.WaitForWebService(
                url: "step1/Migrate",
                post: new Dictionary<string, object>
                {
                    {"PlayerName", username},
                    {"Password", password}
                },
                callback: delegate(WWW w)
                {
                    callback();
                }
            ),
            true
        );
    }

    /// <summary>
    /// Shared transport for every request here. The callback runs only if a response was awaited,
    /// and the WWW it receives is disposed as soon as the callback returns.
    /// </summary>
    public static IEnumerator WaitForWebService(string url, Dictionary<string, object> post, Action<WWW> callback)
    {
        string server;

        // url is appended to the stored address with no separator added, so relative paths such as
        // "step1/Login" depend on how the stored value ends.
        if (!StorageReader.TryGetValue<string>(StringResolver.ResolveString(1518570913), out server)) 
        {
            RemoteLogger.LogErrorCached("RoboAuthService", "No valid client configuration server address provided", null, null);
            // Ending here skips the callback, so the caller's delegates never fire for this
            // request.
            yield break;
        }

        byte[] rawJson = null;
        Dictionary<string, string> headers = null;

        if (post != null)
        {
            // Encoding.ASCII sends any character above 0x7F in a field as '?'.
            rawJson = Encoding.ASCII.GetBytes(Json.Serialize(post));

            headers = new Dictionary<string, string>
            {
                { "Content-Type", "application/json" }
            };
        }

        WWW www;
        
        // A body selects the POST constructor with the JSON content type; without a body, WWW
        // issues a GET.
        if (post != null)
        {
            www = new WWW(server + url, rawJson, headers);
        }
        else
        {
            www = new WWW(server + url);
        }

        // Yielding the WWW suspends the coroutine until the request finishes, whether it succeeds
        // or fails.
        yield return www;

        // The finally disposes the WWW even if the callback throws, and the exception still
        // propagates. Callbacks must not keep the WWW for later use.
        try
        {
            callback(www);
        }
        finally
        {
            www.Dispose();
        }
    }
}
