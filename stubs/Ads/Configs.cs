// Stand-in for the SDK's Configs (com.privacy.sdk): where the loaded ads and analytics configurations are kept.
namespace com.privacy.sdk
{
    public static class Configs
    {
        public static AdConfig adConfig;

        public static DataStatistics.StatisticsEvent eventConfig;
    }
}
