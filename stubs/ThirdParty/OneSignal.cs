// Stand-in for the OneSignal push-notification SDK: only its log-level type, which OneSignalPlatform names.
public class OneSignal
{
    public enum LOG_LEVEL
    {
    }
}
