/*
 * Sends an error to the remote logger after tagging it with the current username and splitting the
 * message at its first divider.
 */
using System.Collections.Generic;

public static class LoggerUtilities
{
	public static void LogErrorRemotely(string message, string stacktrace, Dictionary<string, string> conditionsWithValues)
	{
		
		// Put username in the dictionary, some of the custom code will want the username
		if (Authentication.User.Instance().Username != null)
		{
			// This writes into the caller's dictionary, so the dictionary must not be null, and
			// any existing value under this key is overwritten.
			conditionsWithValues["User Name - SN Username"] = Authentication.User.Instance().Username;
		}
		else
		{
			conditionsWithValues["User Name - SN Username"] = "NULL";
		}

		var simpleMessage = string.Empty;

		// Split the message at the first divider so that similar stack traces can be aggregated.
		if (message.Contains(" :  "))
		{
			// A count of 2 keeps everything after the first divider together: "A :  B :  C" gives
			// "A" and "B :  C". With no divider, the simple message stays empty.
			var messageParts = message.Split(new []{" :  "}, 2, System.StringSplitOptions.None);
			message = messageParts[0];
			simpleMessage = messageParts[1];
		}

		RemoteLogger.LogErrorCached(message, simpleMessage, stacktrace, conditionsWithValues);
	}
}
