/// <summary>
/// Names of the analytics events the game logs.
/// </summary>
public enum CommonEventLog
{
    Start,
    Play,
}
