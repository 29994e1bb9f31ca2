/// <summary>
/// String constants for the two music track names, Play and Home.
/// </summary>
public static class MusicDefine
{
    public const string Play = "Play";
    public const string Home = "Home";
} //class
