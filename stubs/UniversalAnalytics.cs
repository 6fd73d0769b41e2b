// Stand-in for the UniversalAnalytics plugin: it keeps the events it is given, as readable lines in Sent, and sends nothing.
using System.Collections.Generic;

public static class UniversalAnalytics
{
    public static readonly List<string> Sent = new List<string>();
    public static bool Initialized { get; private set; }
    public static bool autoHandleExceptionLogging;
    public static bool gatherSystemInformation;

    public static void Initialize(string trackingId, string appName, string appVersion, string clientId) { Initialized = true; }
    public static void LogEvent(string category, string action) { Sent.Add("event " + category + "/" + action); }
    public static void LogEvent(string category, string action, int value) { Sent.Add("event " + category + "/" + action + "//" + value); }
    public static void LogEvent(string category, string action, string label) { Sent.Add("event " + category + "/" + action + "/" + label); }
    public static void LogEvent(string category, string action, string label, int value) { Sent.Add("event " + category + "/" + action + "/" + label + "/" + value); }
    public static void LogTiming(string category, string variable, string label, int milliseconds) { Sent.Add("timing " + category + "/" + variable + "/" + label + "/" + milliseconds); }
    public static void LogScreenView(string screenName) { Sent.Add("screen " + screenName); }
}
