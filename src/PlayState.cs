/// <summary>
/// Three play states; None is zero and so the default value.
/// </summary>
public enum PlayState
{
    None,
    Play,
    End,
}
