using Firebase.Analytics;

/// <summary>
/// Sends the game's events, each with its parameters as one string, to analytics.
/// </summary>
public class FirebaseManager
{
    public void logEvent(string name, string parameters)
    {
        FirebaseAnalytics.LogEvent(name, "params", parameters);
    }
}
