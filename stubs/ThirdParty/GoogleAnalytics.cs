// Stand-in for the Google Analytics plugin: nothing is sent.
public class GoogleAnalytics
{
    public static void StartTracking() { }

    public static class Client
    {
        public static void SendEventHit(string category, string action, string label, int value) { }
    }
}
