// Stand-in for the ad SDK's AdUnit: one ad placement of the ads configuration (ads-privacy.json).
public class AdUnit
{
    /// <summary>
    /// The placement name; the game's named placements are the AdName strings (Inter_win, Native_pause...).
    /// </summary>
    public string name;

    /// <summary>
    /// The ad format, written in JSON as its name ("INTERSTITIAL") or number.
    /// </summary>
    public AdType AdType;
}
