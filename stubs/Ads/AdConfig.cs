// Stand-in for the ad SDK's AdConfig (com.privacy.sdk): the ads configuration read from runtimeConfig/ads-privacy.json.
using System.Collections.Generic;

namespace com.privacy.sdk
{
    public class AdConfig
    {
        public List<AdNetwork> ads = new List<AdNetwork>();
    }
}
