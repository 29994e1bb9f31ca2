/// <summary>
/// Holds one static setting, PlayPerInterstitial, initialised to 3.
/// </summary>
public static class GameConfig
{
    public static int PlayPerInterstitial = 3;
}
