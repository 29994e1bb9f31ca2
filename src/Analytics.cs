/// <summary>
/// A Service singleton whose LogEvent accepts any event-name object and returns at once.
/// </summary>
public class Analytics : Service<Analytics>
{
    public void LogEvent(object eventName)
    {
    }
}
