/// <summary>
/// Sound effect names as string constants, each value spelled exactly like its constant's name.
/// </summary>
public static class SoundDefine
{
    public const string Click = "Click";
    public const string Hit = "Hit";
    public const string GetCoin = "GetCoin";
    public const string ChangeCoin = "ChangeCoin";
    public const string Win = "Win";
    public const string Shoot = "Shoot";
} //class
