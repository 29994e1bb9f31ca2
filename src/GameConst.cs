/// <summary>
/// Shared constants: trigger tags, the z below which enemies hide, and a three-entry cost table.
/// </summary>
public static class GameConst
{
    public const string TAG_COIN = "Coin";
    public const string TAG_ROCKET = "Rocket";

    public const float STOP_POSITION_Z = -10;

    public static int[] RocketCost = new int[]
    {
        100, 1000, 10000
    };
}
