// Stand-in for the SDK's DataStatistics (com.privacy.sdk): the analytics event table read from runtimeConfig/eventConfig.json
// (empty: no line reads its entries).
namespace com.privacy.sdk
{
    public class DataStatistics
    {
        public class StatisticsEvent
        {
        }
    }
}
