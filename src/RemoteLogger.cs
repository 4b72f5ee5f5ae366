/*
 * Sends error reports as log4net events over UDP once a remote host is configured. The static
 * constructor builds the logger and a UDP appender with a pattern layout and a Warn threshold. It
 * turns logging on only when the stored host value holds a host and a port separated by a colon.
 * Any failure in that setup writes one console error and leaves logging off, and while logging is
 * off every call returns at once. LogError and LogErrorCached combine the message, an optional
 * JSON block of properties and the stack trace into one Error event; they differ only in the
 * dictionary used when none is passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Layout;
using MiniJSON;

internal static class RemoteLogger
{
	private static ILog logger;
	private static UdpAppender udpAppender;
	private static PatternLayout layout;
	private static bool isEnabled;
	private static Dictionary<string, string> cachedProperties;

	static RemoteLogger()
	{
		isEnabled = false;
		cachedProperties = new Dictionary<string, string>();
		try
		{
			string loggerName = StringResolver.ResolveString(1518553883);
			loggerName += StringResolver.ResolveString(1518553871);
			logger = LogManager.GetLogger(loggerName);
			udpAppender = new UdpAppender();
			layout = new PatternLayout(StringResolver.ResolveString(1518553341));
			layout.ActivateOptions();
			udpAppender.Layout = layout;
			string host;
			int port = 0;
			StorageReader.TryGetValue<string>(StringResolver.ResolveString(1518576176), out host);
			// Without a colon the appender is never activated and isEnabled stays false. With one,
			// the text before it is the host and the text after it the port, so host:9000 gives
			// port 9000; only the first address returned by DNS is used.
			if (host.Contains(':'))
			{
				string[] parts = host.Split(new char[1] { ':' });
				host = parts[0];
				port = Convert.ToInt32(parts[1]);
				udpAppender.RemoteAddress = Dns.GetHostEntry(host).AddressList[0];
				udpAppender.RemotePort = port;
				udpAppender.Threshold = Level.Warn;
				udpAppender.ActivateOptions();
				log4net.Config.BasicConfigurator.Configure(udpAppender);
				isEnabled = true;
			}
		}
		catch
		{
			// Unparseable port text, a failed DNS lookup or any other setup exception ends here.
			// isEnabled is set only as the last step, so it stays false.
			Utility.Console.LogError(StringResolver.ResolveString(1518553290));
		}
	}

	public static void LogError(string message, string context, string stackTrace, Dictionary<string, string> properties)
	{
		if (!isEnabled)
		{
			return;
		}
		string text = string.Empty;
		// The JSON properties block is added only for messages without '['; other messages are
		// sent with an empty middle part.
		if (!message.Contains('['))
		{
			text = StringResolver.ResolveString(1518590559);
			if (properties == null)
			{
				properties = new Dictionary<string, string>();
			}
			// The context is written into the caller's dictionary under a fixed key, so a passed
			// dictionary comes back with that entry added or replaced.
			properties[StringResolver.ResolveString(1518553244)] = context;
			text = FastConcatUtility.FastConcat(text, Json.Serialize(properties), StringResolver.ResolveString(1518584074));
		}
		logger.Error(FastConcatUtility.FastConcat(message, StringResolver.ResolveString(1518571773), text, StringResolver.ResolveString(1518553218), stackTrace));
	}

	public static void LogErrorCached(string message, string context, string stackTrace, Dictionary<string, string> properties)
	{
		if (!isEnabled)
		{
			return;
		}
		string text = string.Empty;
		if (!message.Contains('['))
		{
			text = StringResolver.ResolveString(1518590559);
			if (properties == null)
			{
				// Reuses one static dictionary instead of allocating. Only the context key is ever
				// written to it, so each call replaces the context left by the previous one.
				properties = cachedProperties;
			}
			properties[StringResolver.ResolveString(1518553244)] = context;
			text = FastConcatUtility.FastConcat(text, Json.Serialize(properties), StringResolver.ResolveString(1518584074));
		}
		logger.Error(FastConcatUtility.FastConcat(message, StringResolver.ResolveString(1518571773), text, StringResolver.ResolveString(1518553218), stackTrace));
	}

	public static void LogException(Exception exception)
	{
		// Passes no properties and an empty context, so the shared cached dictionary carries the
		// context entry.
		LogErrorCached(exception.Message, string.Empty, exception.StackTrace, null);
	}
}
