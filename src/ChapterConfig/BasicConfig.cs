/*
 * Holds one chapter's basic settings as stored in the basic chapter table. Each enum is stored as
 * its integer value, and each of the two player-limit arrays fills one semicolon-separated cell.
 */
namespace ChapterConfig
{
    /// <summary>
    /// 基础配置信息结构
    /// </summary>
    public class BasicConfig : IConfig
    {
        public enum ChallengeType { Simple, Challenge1, Challenge2 }
        public enum ChapterMode { Simple, NoGravity, Straight }
        public enum PlayerLimit { LimitLine, OnlyStraight ,SomeOhterLimitTODO}

        public ChallengeType challengeType;
        public ChapterMode chapterMode;
        public ChapterTargetType targetType;
        public PlayerLimit[] playerLimit;
        public int[] playerLimitParameter;
        public int screenHeightScale;
        public int screenWidthScale;
        public bool hasBoundary = true;
        public float lineLimit;
    }
}
