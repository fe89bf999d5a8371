/// <summary>
/// Round states still playing, victory or failure, numbered 0 to 2 in that order.
/// </summary>
public enum PlayState
{
    Playing,
    Victory,
    Fail
}
