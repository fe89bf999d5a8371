using System.Collections.Generic;

namespace com.puzzle.minigame.model
{
    /// <summary>
    /// 用户关卡进度数据，保存在 UserChapterData.json
    /// Best stars per chapter index, the chapters entered at least once, and the pages unlocked by
    /// coins or by a rewarded video (pages reached by stars are not listed here).
    /// </summary>
    public class UserChapterData
    {
        /// <summary>
        /// 每关最佳星数 (chapter index -> 0..3)
        /// </summary>
        public Dictionary<int, int> chapterStars = new Dictionary<int, int>();

        /// <summary>
        /// 进入过的关卡
        /// </summary>
        public List<int> enteredChapters = new List<int>();

        /// <summary>
        /// 购买或看广告解锁的页
        /// </summary>
        public List<int> unlockedPages = new List<int>();

        /// <summary>
        /// 记录进入关卡，第一次进入返回true
        /// </summary>
        public bool OnEnterGame(int chapterIndex)
        {
            if (enteredChapters.Contains(chapterIndex))
            {
                return false;
            }
            enteredChapters.Add(chapterIndex);
            return true;
        }

        /// <summary>
        /// 解锁一页关卡
        /// </summary>
        public void UnLockPage(int pageIndex)
        {
            if (pageIndex < 0 || unlockedPages.Contains(pageIndex))
            {
                return;
            }
            unlockedPages.Add(pageIndex);
        }

        public bool IsPageUnlocked(int pageIndex)
        {
            return unlockedPages.Contains(pageIndex);
        }

        /// <summary>
        /// 关卡最佳星数, 0 for a chapter never won.
        /// </summary>
        public int GetStars(int chapterIndex)
        {
            int stars;
            return chapterStars.TryGetValue(chapterIndex, out stars) ? stars : 0;
        }

        /// <summary>
        /// Keeps the better of the stored and the given stars and returns the stored value.
        /// </summary>
        public int UpdateStars(int chapterIndex, int stars)
        {
            int best = GetStars(chapterIndex);
            if (stars > best)
            {
                best = stars;
                chapterStars[chapterIndex] = best;
            }
            return best;
        }
    }
}
