using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using GameItem;
using com.puzzle.minigame.framework.models;
using com.puzzle.minigame.model;
using com.puzzle.minigame.tools;

/// <summary>
/// 通用工具: time stamps, chapter/page arithmetic and unlock rules, star score, item catalogue
/// queries, and small collection helpers.
/// </summary>
public static class Utils
{
    /// <summary>
    /// Stars needed on a page to open the next one ("Collect n/20 Stars to Unlock"); a page can
    /// also be bought or opened by a rewarded video.
    /// </summary>
    private const int PAGE_UNLOCK_STARS = 20;

    #region 时间

    /// <summary>
    /// 当前时间戳 (Unix seconds)
    /// </summary>
    public static int GetNowTimeStamp()
    {
        return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    /// <summary>
    /// 分钟部分 of "mm:ss", two digits.
    /// </summary>
    public static string GetTimeMinute(int seconds)
    {
        return (Math.Max(0, seconds) / 60).ToString("00");
    }

    /// <summary>
    /// 秒部分 of "mm:ss", two digits.
    /// </summary>
    public static string GetTimeModMinute(int seconds)
    {
        return (Math.Max(0, seconds) % 60).ToString("00");
    }

    /// <summary>
    /// 两个时间戳之间相隔的日历天数 (local time), whichever comes first. Unreadable stamps count as no
    /// lapse.
    /// </summary>
    public static float DayLapse(string nowStamp, string oldStamp)
    {
        long now, old;
        if (!long.TryParse(nowStamp, out now) || !long.TryParse(oldStamp, out old))
        {
            return 0f;
        }
        return DayLapse(Stamp2LocalTime(now), Stamp2LocalTime(old), false);
    }

    /// <summary>
    /// 两个时间相隔的天数, whichever comes first: with exact, in 24-hour days with the fraction;
    /// otherwise in calendar days (day 1 15:00 to day 3 03:00 is 2).
    /// </summary>
    public static float DayLapse(DateTime a, DateTime b, bool exact)
    {
        TimeSpan span = exact ? b - a : b.Date - a.Date;
        return (float)Math.Abs(span.TotalDays);
    }

    /// <summary>
    /// 时间戳所在的日期序号: whole local calendar days since 1970-01-01.
    /// </summary>
    public static long Stamp2Day(string stamp)
    {
        long value;
        if (!long.TryParse(stamp, out value))
        {
            return 0;
        }
        return (long)(Stamp2LocalTime(value).Date - new DateTime(1970, 1, 1)).TotalDays;
    }

    private static DateTime Stamp2LocalTime(long stamp)
    {
        return DateTimeOffset.FromUnixTimeSeconds(stamp).ToLocalTime().DateTime;
    }

    #endregion

    #region 关卡

    /// <summary>
    /// 关卡索引 -> 页索引
    /// </summary>
    public static int ChapterIndex2PageIndex(int chapterIndex)
    {
        if (chapterIndex < 0)
        {
            return 0;
        }
        return chapterIndex / CSVTools.CHAPTER_PER_PAGE;
    }

    /// <summary>
    /// 页索引和页内序号 -> 关卡索引
    /// </summary>
    public static int PageIndex2Chapter(int pageIndex, int indexInPage)
    {
        return pageIndex * CSVTools.CHAPTER_PER_PAGE + indexInPage;
    }

    /// <summary>
    /// 关卡是否可玩: it exists, it is at most one past the furthest chapter won, and its page is
    /// unlocked.
    /// </summary>
    public static bool CheckUnlockChapter(int chapterIndex)
    {
        if (chapterIndex < 0 || chapterIndex >= CSVTools.totalChapterCount)
        {
            return false;
        }
        if (chapterIndex > Model<MyUserData>.Instance.UserGoChapterIndex + 1)
        {
            return false;
        }
        return CheckUnlockPage(ChapterIndex2PageIndex(chapterIndex));
    }

    /// <summary>
    /// 页是否解锁: the first page always; another page when it was bought or opened by a video, or
    /// when the page before it holds enough stars.
    /// </summary>
    public static bool CheckUnlockPage(int pageIndex)
    {
        if (pageIndex < 0)
        {
            return false;
        }
        if (pageIndex == 0)
        {
            return true;
        }
        var user = Model<MyUserData>.Instance;
        if (user.GetUserChapterData().IsPageUnlocked(pageIndex))
        {
            return true;
        }
        return user.GetUserStarsInPage(pageIndex - 1) >= PAGE_UNLOCK_STARS;
    }

    /// <summary>
    /// 当前星级 from the share of the line allowance used: each third of the bar still left is a
    /// star, rounded up, so it only falls while drawing (3 until a third is used, 0 once all of it
    /// is used).
    /// </summary>
    public static int GetNowStar()
    {
        const int maxStar = MyUserData.MAX_STAR_PER_CHAPTER;
        var slicer = Slicer2DController.instance;
        if (slicer == null)
        {
            return maxStar;
        }
        float left = 1f - Mathf.Clamp01(slicer.getDrawingLimitPercent);
        return Mathf.Clamp(Mathf.CeilToInt(left * maxStar - 0.0001f), 0, maxStar);
    }

    /// <summary>
    /// 暂停或继续关卡: time stops and slicing is off while frozen.
    /// </summary>
    public static void FreezeGame(bool freeze)
    {
        Time.timeScale = freeze ? 0f : 1f;
        var slicer = Slicer2DController.instance;
        if (slicer != null)
        {
            slicer.enabled = !freeze;
        }
    }

    /// <summary>
    /// 质量倍数，随着面积同步等比变化 (the transform's scaled area).
    /// </summary>
    public static float GetMassScale(Transform transform)
    {
        if (transform == null)
        {
            return 1f;
        }
        Vector3 scale = transform.localScale;
        return Mathf.Abs(scale.x * scale.y);
    }

    /// <summary>
    /// 物品类型对应的预制体目录 under prefabs/goods/.
    /// </summary>
    public static string GetTypePath(ChapterConfig.GameItemConfig.ItemType type)
    {
        return type.ToString();
    }

    #endregion

    #region 物品

    /// <summary>
    /// 所有物品 of the catalogue (pets, then skins, then knife lights); empty before the
    /// catalogue exists.
    /// </summary>
    public static IEnumerable<BasicGameItemsData> GetItems()
    {
        var configs = ConfigSettings.Configs.instance;
        var items = configs == null ? null : configs.gameItems;
        if (items == null || items.characterData == null || items.skinData == null || items.knifeLightData == null)
        {
            return new List<BasicGameItemsData>();
        }
        return items.GetAll();
    }

    /// <summary>
    /// 装扮界面一页的物品, null when the page has none.
    /// </summary>
    public static List<BasicGameItemsData> GetItemData(ItemType page)
    {
        IEnumerable<BasicGameItemsData> found;
        switch (page)
        {
            case ItemType.Hat:
                found = GetItems().Where(x => SkinData.CheckSlot(x, new SkinSlot[] { SkinSlot.hat }));
                break;
            case ItemType.Face:
                found = GetItems().Where(x => SkinData.CheckSlot(x, new SkinSlot[] { SkinSlot.glasses, SkinSlot.nose, SkinSlot.ears }));
                break;
            case ItemType.Character:
                found = GetItems().Where(x => x.Type == GameItemClassType.Character);
                break;
            case ItemType.Knife:
                found = GetItems().Where(x => x.Type == GameItemClassType.KnifeLight);
                break;
            default:
                return null;
        }
        var list = found.ToList();
        return list.Count == 0 ? null : list;
    }

    /// <summary>
    /// 某类物品; onlyLocked keeps those the player does not own.
    /// </summary>
    public static IEnumerable<BasicGameItemsData> Get(GameItemClassType type, bool onlyLocked)
    {
        var user = Model<MyUserData>.Instance;
        return GetItems().Where(x => x.Type == type && (!onlyLocked || !user.InBag(x))).ToList();
    }

    /// <summary>
    /// 未拥有的皮肤 worn in one of the slots.
    /// </summary>
    public static IEnumerable<BasicGameItemsData> GetLock(SkinSlot[] slots)
    {
        var user = Model<MyUserData>.Instance;
        return GetItems().Where(x => SkinData.CheckSlot(x, slots) && !user.InBag(x)).ToList();
    }

    /// <summary>
    /// 所有未拥有的皮肤
    /// </summary>
    public static IEnumerable<BasicGameItemsData> GetLockSkin()
    {
        return Get(GameItemClassType.Dress, true);
    }

    /// <summary>
    /// 物品分类 -> 装扮界面分页. A dress maps to the hat page unless it is worn on the face
    /// (glasses, nose, ears) - the class alone does not tell, so this overload says Hat.
    /// </summary>
    public static ItemType ItemTypeConvert(GameItemClassType type)
    {
        switch (type)
        {
            case GameItemClassType.Character:
                return ItemType.Character;
            case GameItemClassType.KnifeLight:
                return ItemType.Knife;
            case GameItemClassType.Dress:
                return ItemType.Hat;
        }
        return ItemType.UNKNOWN;
    }

    #endregion

    #region 集合 委托 调试

    /// <summary>
    /// 最小值, 0 for no values.
    /// </summary>
    public static int GetMin(params int[] values)
    {
        if (values == null || values.Length == 0)
        {
            return 0;
        }
        return values.Min();
    }

    /// <summary>
    /// 去掉空元素, as a new list.
    /// </summary>
    public static List<T> RemoveNull<T>(List<T> list)
    {
        return list.Where(x => x != null).ToList();
    }

    /// <summary>
    /// 打乱顺序, as a new array.
    /// </summary>
    public static T[] GetDisruptedItems<T>(T[] items)
    {
        if (items == null)
        {
            return new T[0];
        }
        var result = (T[])items.Clone();
        for (int i = result.Length - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T temp = result[i];
            result[i] = result[j];
            result[j] = temp;
        }
        return result;
    }

    /// <summary>
    /// 清除委托上的所有回调
    /// </summary>
    public static void ClearAllDelegates<T>(ref T handler) where T : Delegate
    {
        handler = null;
    }

    /// <summary>
    /// 调试输出 of name/value pairs: DebugTest("a", 1, "b", 2) logs "a = 1, b = 2".
    /// </summary>
    public static void DebugTest(params object[] args)
    {
        if (args == null || args.Length == 0)
        {
            return;
        }
        var text = new StringBuilder();
        for (int i = 0; i < args.Length; i += 2)
        {
            if (i > 0)
            {
                text.Append(", ");
            }
            text.Append(args[i] ?? "null");
            if (i + 1 < args.Length)
            {
                text.Append(" = ").Append(args[i + 1] ?? "null");
            }
        }
        Debug.Log(text.ToString());
    }

    /// <summary>
    /// 本地路径 -> WWW 可读的地址 ("file://..."); a path that is already a URL is kept.
    /// </summary>
    public static string GetUrl(string path)
    {
        if (string.IsNullOrEmpty(path) || path.Contains("://"))
        {
            return path;
        }
        string url = path.Replace('\\', '/');
        return url.StartsWith("/") ? "file://" + url : "file:///" + url;
    }

    #endregion
}
