// Stand-in for the SDK's DataStatistics (com.privacy.sdk): the analytics event table read from runtimeConfig/eventConfig.json.
using System.Collections.Generic;

namespace com.privacy.sdk
{
    public class DataStatistics
    {
        public class StatisticsEvent
        {
            /// <summary>
            /// Game event (an EventConfigJsonItemType name: Spin, DailyGift, IAP...) to the analytics event name sent for it.
            /// </summary>
            public Dictionary<string, string> events = new Dictionary<string, string>();
        }
    }
}
