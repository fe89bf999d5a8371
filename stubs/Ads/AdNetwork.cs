// Stand-in for the ad SDK's AdNetwork: one ad network of the ads configuration and its units.
using System.Collections.Generic;

public class AdNetwork
{
    public List<AdUnit> units = new List<AdUnit>();
}
