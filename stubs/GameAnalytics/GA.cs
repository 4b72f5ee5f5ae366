// Stand-in for the GameAnalytics SDK's GA: settings held as set; design, business and error events recorded in Events, nothing sent.
using System.Collections.Generic;

public static class GA
{
    public static readonly List<string> Events = new List<string>();

    public static class SettingsGA
    {
        public static string Build { get; set; }

        public static string CustomArea { get; private set; }

        public static void SetCustomArea(string area)
        {
            CustomArea = area;
        }
    }

    public static class API
    {
        public static class GenericInfo
        {
            public static string CustomUserID { get; private set; }

            public static void SetCustomUserID(string userId)
            {
                CustomUserID = userId;
            }
        }

        public static class Design
        {
            public static void NewEvent(string eventName)
            {
                Events.Add(eventName);
            }

            public static void NewEvent(string eventName, float value)
            {
                Events.Add(eventName + "=" + value);
            }
        }

        public static class Business
        {
            public static void NewEvent(string eventName, string currency, int amount)
            {
                Events.Add(eventName + "=" + amount + " " + currency);
            }
        }

        public static class Error
        {
            public static void NewEvent(GA_Error.SeverityType severity, string message)
            {
                Events.Add(severity + ":" + message);
            }
        }
    }
}
