/// <summary>
/// Holds one string constant, GamePath, whose value is Game.
/// </summary>
public static class UIConfig
{
    public const string GamePath = "Game";
} //class
