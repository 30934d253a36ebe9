// Stand-in for Firebase Analytics, written for running the project's code on .NET:
// events are recorded in memory and echoed to stderr when UNITY_LOG=1.
using System;
using System.Collections.Generic;

namespace Firebase.Analytics
{
    public sealed record LoggedEvent(string Name, string ParameterValue);

    public static class FirebaseAnalytics
    {
        public static readonly List<LoggedEvent> LoggedEvents = new List<LoggedEvent>();

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            lock (LoggedEvents) LoggedEvents.Add(new LoggedEvent(name, parameterValue));
            if (Environment.GetEnvironmentVariable("UNITY_LOG") == "1")
                Console.Error.WriteLine(parameterValue == null ? "Analytics: " + name : "Analytics: " + name + " " + parameterValue);
        }
    }
}
