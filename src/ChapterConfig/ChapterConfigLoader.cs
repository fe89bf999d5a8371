/*
 * Loads chapter configuration from three CSV files in the streaming assets folder into lists of
 * records, and in the editor writes them back. A generic loader fetches a file through WWW, skips
 * header, comment and blank lines, splits each line on commas and passes the cells to a subclass.
 * The subclass reads fields in order through the shared Parse overloads and cursor, and also turns
 * a record back into a line for saving. The singleton tool starts all three loads as coroutines
 * and waits until each is ready. It then serves a chapter only when all three lists hold a record
 * with that ID.
 */
using System;
using System.Text;
using System.IO;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LitJson;

namespace ChapterConfig
{
    /// <summary>
    /// Base of every record; chapterID is the key that Save sorts and matches on and that
    /// ChapterDataTools.Get looks up.
    /// </summary>
    public abstract class IConfig
    {
        public int chapterID;
    }

    /// <summary>
    /// Subclasses supply the file path, the header line and the two conversions between a record
    /// and a line; the base class does the fetching, skipping, ordering and writing.
    /// </summary>
    public abstract class Loader<T> where T : IConfig
    {
        /// <summary>
        /// Cells of the item being parsed, and the index of the next cell a Parse call will read;
        /// both are shared by every parse on this loader, so only one record can be parsed at a
        /// time.
        /// </summary>
        protected string[] infosInTheBox;
        protected int curInfoPtr;

        /// <summary>
        /// Used both as the URL given to WWW and as the file path given to File.WriteAllText.
        /// </summary>
        protected abstract string getFullPath { get; }
        /// <summary>
        /// Header line: Save writes it first, and Load skips a line equal to it followed by '\r'.
        /// </summary>
        protected abstract string topicString { get; }

        protected abstract string Data2StringLine(T data);
        protected abstract T Strings2Data(string[] streaming);

        /// <summary>
        /// False from the start of Load until every line has been parsed; ChapterDataTools waits on
        /// this flag.
        /// </summary>
        public bool isReady { get; private set; }
        public List<T> datas { get; protected set; }

        private bool CheckDataExists()
        {
            return true;
        }

        /// <summary>
        /// Coroutine, so it must be run through StartCoroutine; datas is replaced by an empty list
        /// at once, so readers see no records until the fetch finishes.
        /// </summary>
        public virtual IEnumerator Load()
        {
            isReady = false;
            datas = new List<T>();
            string path = getFullPath;
            using (UnityEngine.WWW www = new UnityEngine.WWW(path))
            {
                yield return www;
                // Split on '\n' only, so lines of a CRLF file keep a trailing '\r', which is why
                // the header test appends '\r'; a data line's last cell carries that '\r' too.
                string[] keyArray = www.text.Split('\n');
                for (int i = 0, iend = keyArray.Length; i < iend; i++)
                {
                    // A blank line (a trailing newline, or the empty text of a failed request) holds no record.
                    if (keyArray[i] == topicString + '\r' || keyArray[i].StartsWith("#") || string.IsNullOrWhiteSpace(keyArray[i]))
                    {
                        continue;
                    }

                    // Each record line gets its own cells and a cursor reset to 0, so Strings2Data
                    // starts reading at the first cell; the same array is also passed in as its
                    // argument.
                    infosInTheBox = keyArray[i].Split(',');
                    curInfoPtr = 0;
                    datas.Add(Strings2Data(infosInTheBox));
                }
                // Set after the loop even when the fetch returned no text, leaving an empty list
                // that still counts as ready.
                isReady = true;
            }
            yield break;
        }

        /// <summary>
        /// Editor only: puts the record into the in-memory list by chapterID and then rewrites the
        /// whole file from that list.
        /// </summary>
        public virtual void Save(T data)
        {

            if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
            {
                // Sorting first lets the search below stop at the first larger ID; OrderBy is
                // stable, so records sharing an ID keep their order.
                if (datas.Count != 0)
                {
                    //首先排序
                    datas = datas.OrderBy(a => a.chapterID).ToList();
                }
                //然后找位置
                int ptr = -1;
                // Pre-increment starts the scan at index 0. Example with IDs 1,3,5: saving ID 4
                // stops at index 2 and inserts, giving 1,3,4,5. Saving ID 5 replaces the record at
                // index 2, and saving ID 7 runs off the end.
                for (; ++ptr < datas.Count;)
                {
                    if (data.chapterID == datas[ptr].chapterID)
                    {
                        datas[ptr] = data;
                        break;
                    }
                    else if (data.chapterID < datas[ptr].chapterID)
                    {
                        datas.Insert(ptr, data);
                        break;
                    }
                }
                // True only when the scan ran off the end, which includes an empty list; an insert
                // grows the list, so ptr is then below Count.
                if (ptr == datas.Count)
                {
                    datas.Add(data);
                }
                //保存
                StringBuilder allinfos = new StringBuilder();
                // Null entries are left out of the file, so they are gone after a reload.
                for (int i = 0, iend = datas.Count; i < iend; i++)
                {
                    if (datas[i] == null)
                    {
                        continue;
                    }
                    string line = Data2StringLine(datas[i]);
                    line.TrimEnd(',');
                    allinfos.AppendFormat("{0}\r\n", line);
                }
                // Trim drops the CRLF after the last record, so the file ends without a final
                // newline.
                string all = topicString + "\r\n" + allinfos.ToString().Trim();
                all.TrimEnd(("\r\n").ToCharArray());
                File.WriteAllText(getFullPath, all);
            }
            else
            {
                // On other platforms neither the file nor the in-memory list changes.
                Debug.LogError("[ChapterDataTools]you are try to save chapter config in unkown platform");
            }
        }

        /// <summary>
        /// Each overload reads the cell under the cursor and advances it. Past the last cell it
        /// gives the default (0, false or empty) and does not move, so rows with fewer cells still
        /// load.
        /// </summary>
        protected void Parse(out int info)
        {
            if (curInfoPtr >= infosInTheBox.Length)
            {
                info = 0;
                return;
            }
            // A malformed cell reads as 0 and is still passed, so later fields keep their columns.
            // Numbers are read, and written below, in the invariant culture the files use.
            Int32.TryParse(infosInTheBox[curInfoPtr++], NumberStyles.Integer, CultureInfo.InvariantCulture, out info);
        }
        /// <summary>
        /// Float counterpart of the integer reader: invariant culture, with 0 for a missing or
        /// malformed cell.
        /// </summary>
        protected void Parse(out float info)
        {
            if (curInfoPtr >= infosInTheBox.Length)
            {
                info = 0;
                return;
            }
            float.TryParse(infosInTheBox[curInfoPtr++], NumberStyles.Float, CultureInfo.InvariantCulture, out info);
        }
        /// <summary>
        /// Boolean.TryParse accepts "True" and "False" in any case, which matches what appending a
        /// bool writes on save.
        /// </summary>
        protected void Parse(out bool info)
        {
            if (curInfoPtr >= infosInTheBox.Length)
            {
                info = false;
                return;
            }
            Boolean.TryParse(infosInTheBox[curInfoPtr++], out info);
        }
        /// <summary>
        /// Returns the raw cell text without trimming.
        /// </summary>
        protected void Parse(out string info)
        {
            if (curInfoPtr >= infosInTheBox.Length)
            {
                info = String.Empty;
                return;
            }
            info = infosInTheBox[curInfoPtr++];
        }
    }

    /// <summary>
    /// A row holds ten cells in this order: chapter ID, challenge type, target type, chapter mode,
    /// limit list, limit parameter list, screen height, screen width, boundary flag and line limit.
    /// </summary>
    public class BasicConfigLoader : Loader<BasicConfig>
    {
        protected override string getFullPath
        {
            get
            {
                return Application.streamingAssetsPath + ConfigSettings.Configs.chapterFoldPath + "/BasicChapterConfig.csv";
            }
        }
        protected override string topicString
        {
            get
            {
                return "ChapterID,PageID,ChallengeType,ChapterMode,PlayerLimits,PlayerLimitParameters,"
                        + "ScreenHeightSclae,ScreenWidthSclae,HasBoundary";
            }
        }
        /// <summary>
        /// Example: chapter 3, Challenge1, target 0, NoGravity, limits LimitLine and OnlyStraight,
        /// parameters 5 and 2, height 16, width 9, boundary on, line limit 2.5. This gives
        /// "3,1,0,1,0;1;,5;2;,16,9,True,2.5".
        /// </summary>
        protected override string Data2StringLine(BasicConfig data)
        {
            StringBuilder info = new StringBuilder();
            info.AppendFormat("{0},", data.chapterID);       //章节ID
            info.AppendFormat("{0},{1},{2},", (int)data.challengeType, (int)data.targetType, (int)data.chapterMode);    //挑战类型id，目标类型，模式id
            // Every element is followed by ';', so an empty array writes an empty cell; both
            // arrays must be non-null because their lengths are read.
            for (int i = 0, iend = data.playerLimit.Length; i < iend; i++)//限制集合
            {
                info.AppendFormat("{0};", (int)data.playerLimit[i]);
            }
            info.Append(',');
            for (int i = 0, iend = data.playerLimitParameter.Length; i < iend; i++)//限制参数值
            {
                info.AppendFormat("{0};", data.playerLimitParameter[i]);
            }
            info.Append(',');
            info.AppendFormat(CultureInfo.InvariantCulture, "{0},{1},", data.screenHeightScale, data.screenWidthScale);  //屏幕大小
            info.Append(data.hasBoundary);
            info.Append(',');
            info.Append(data.lineLimit.ToString(CultureInfo.InvariantCulture));

            return info.ToString();
        }

        /// <summary>
        /// Fields are read in the same order Data2StringLine writes them. The two list cells are
        /// taken straight from the array and split on ';', so they must be present and hold only
        /// integers, because Int32.Parse and direct indexing have no fallback.
        /// </summary>
        protected override BasicConfig Strings2Data(string[] streaming)
        {
            var newData = new BasicConfig();
            Parse(out newData.chapterID);
            // The integer is cast to the enum as it is, so a value outside the enum's members is
            // kept.
            int challengeType; Parse(out challengeType); newData.challengeType = (BasicConfig.ChallengeType)challengeType;
            int targetType; Parse(out targetType); newData.targetType = (ChapterTargetType)targetType;
            int chapterMode; Parse(out chapterMode); newData.chapterMode = (BasicConfig.ChapterMode)chapterMode;
            //读取限制集合
            List<BasicConfig.PlayerLimit> l = new List<BasicConfig.PlayerLimit>();
            // The trailing ';' leaves an empty last piece, which is skipped; "0;1;" splits to "0",
            // "1" and "" and yields LimitLine and OnlyStraight.
            string[] sp = streaming[curInfoPtr++].Split(';');
            foreach (var i in sp)
            {
                if (i == string.Empty)
                    continue;
                l.Add((BasicConfig.PlayerLimit)Int32.Parse(i));
            }
            newData.playerLimit = l.ToArray();
            List<int> limit = new List<int>();
            sp = streaming[curInfoPtr++].Split(';');
            foreach (var i in sp)
            {
                if (i == string.Empty)
                    continue;
                limit.Add(Int32.Parse(i));
            }
            newData.playerLimitParameter = limit.ToArray();

            // These four go through Parse, so a row without the line-limit cell loads it as 0.
            Parse(out newData.screenHeightScale);
            Parse(out newData.screenWidthScale);
            Parse(out newData.hasBoundary);
            Parse(out newData.lineLimit);

            return newData;
        }
    }


    /// <summary>
    /// A row is the chapter ID followed by one cell per item. An item's fields are joined with '+',
    /// and an attached item follows after ';', so names and layer names must not contain ',', '+'
    /// or ';'.
    /// </summary>
    public class ItemConfigLoader : Loader<GameItemConfig>
    {
        protected override string getFullPath
        {
            get
            {
                return Application.streamingAssetsPath + ConfigSettings.Configs.chapterFoldPath + "/ItemChapterConfig.csv";
            }
        }

        protected override string topicString
        {
            get
            {
                return "ChapterID|ItemName|ItemType|LayerName|SortInLayer|position_x|position_y|angle_z|localScale_x|localScale_y|"
                        + "patrolFrom|patrolTo|patrolCompleteTime|patrolDelay|patrolLoop|selfRotateClockAngle|fixedPosition|"
                        + "attachItem";
            }
        }

        /// <summary>
        /// Example: "Box" of type Item, layer "Default", sort 3, position (1.5,-2), angle 90, scale
        /// (1,1), no patrol, rotation 0, not fixed. This gives
        /// "Box+2+Default+3+1.5+-2+90+1+1+NULL+0+False": twelve fields, or sixteen with patrol.
        /// </summary>
        private string GenerateItemInfo(GameItemConfig.ItemInfo data)
        {
            StringBuilder info = new StringBuilder();
            info.AppendFormat(CultureInfo.InvariantCulture, "{0}+{1}+{2}+{3}+{4}+{5}+{6}+{7}+{8}", data.itemName, (int)data.type,
                data.layerName, data.sortInLayer, data.position.x, data.position.y, data.angleZ,
                data.localScale.x, data.localScale.y);
            info.Append('+');
            // A disabled patrol takes one "NULL" field instead of five, which is how the reader
            // tells the two layouts apart.
            if (data.patrolEnable)
                info.AppendFormat(CultureInfo.InvariantCulture, "{0}+{1}+{2}+{3}+{4}", data.patrolTo.x, data.patrolTo.y,
                    data.patrolCompleteTime, data.patrolDelay, data.patrolLoop);
            else
                info.Append("NULL");
            info.Append('+');
            info.Append(data.selfRotateSpeed.ToString(CultureInfo.InvariantCulture));
            info.Append("+" + data.fixedPosition);
            //此处放置递归结构
            if (data.attach != null)
                info.Append(";" + GenerateItemInfo(data.attach));
            return info.ToString();
        }

        /// <summary>
        /// The chapter ID then each non-null item with a trailing comma; the last comma is trimmed,
        /// and skipped nulls make the reloaded array shorter.
        /// </summary>
        protected override string Data2StringLine(GameItemConfig data)
        {
            StringBuilder info = new StringBuilder();
            info.Append(data.chapterID + ",");            //章节ID
            for (int i = 0, iend = data.items.Length; i < iend; i++)
            {
                if (data.items[i] == null)
                {
                    continue;
                }
                info.AppendFormat("{0},", GenerateItemInfo(data.items[i]));
            }

            return info.ToString().TrimEnd(new char[] { ',' });
        }

        /// <summary>
        /// Only the text before the first ';' belongs to this item; the rest is parsed recursively
        /// as its attached item. The shared cells and cursor are overwritten here, which is
        /// harmless to Strings2Data because it reads from its own argument.
        /// </summary>
        private GameItemConfig.ItemInfo GenerateItemObj(string info)
        {
            //尝试翻译
            if (info == string.Empty)
            {
                Debug.LogError("[ChapterDataTools GenerateItemObj]尝试翻译空行 " + info);
                return null;
            }
            int nextLayer = info.IndexOf(';');
            if (nextLayer != -1)
            {
                infosInTheBox = info.Substring(0, nextLayer).Split(new char[] { '+' });
            }
            else
            {
                infosInTheBox = info.Split(new char[] { '+' });
            }
            var certainItemData = new GameItemConfig.ItemInfo();
            curInfoPtr = 0;
            Parse(out certainItemData.itemName);
            int itemType;
            Parse(out itemType); certainItemData.type = (GameItemConfig.ItemType)itemType;
            Parse(out certainItemData.layerName);
            Parse(out certainItemData.sortInLayer);
            Parse(out certainItemData.position.x); Parse(out certainItemData.position.y);
            Parse(out certainItemData.angleZ);
            Parse(out certainItemData.localScale.x); Parse(out certainItemData.localScale.y);
            // Cell 9 directly follows the nine base fields, so an item string needs at least ten
            // cells. "NULL" takes one cell and the cursor just steps over it; otherwise five
            // patrol cells are parsed.
            if (infosInTheBox[9] == "NULL")
            {
                certainItemData.patrolEnable = false;
                ++curInfoPtr;
            }
            else
            {
                certainItemData.patrolEnable = true;
                Parse(out certainItemData.patrolTo.x); Parse(out certainItemData.patrolTo.y);
                Parse(out certainItemData.patrolCompleteTime); Parse(out certainItemData.patrolDelay);
                Parse(out certainItemData.patrolLoop);               
            }
            Parse(out certainItemData.selfRotateSpeed);
            Parse(out certainItemData.fixedPosition);
            // The recursive call overwrites the shared cells and cursor, so it comes after every
            // field of this item is read; a bare trailing ";" gives no attached item.
            if (nextLayer != -1 && nextLayer + 1 < info.Length)
            {
                //此处放置递归结构
                certainItemData.attach = GenerateItemObj(info.Substring(nextLayer + 1));
            }
            return certainItemData;
        }

        /// <summary>
        /// Cell 0 must be an integer chapter ID. Each further cell fills one slot, and an empty
        /// cell leaves its slot null: "2,A,,B" gives slots A, null and B.
        /// </summary>
        protected override GameItemConfig Strings2Data(string[] streaming)
        {
            var ArrayOfItems = new GameItemConfig.ItemInfo[streaming.Length - 1];
            var groupItems = new GameItemConfig();
            groupItems.chapterID = Int32.Parse(streaming[0]);
            for (int i = 0, iend = streaming.Length - 1; i < iend; i++)
            {
                if (streaming[i + 1] == String.Empty)
                {
                    Debug.LogError("read empty box");
                    continue;
                }
                ArrayOfItems[i] = GenerateItemObj(streaming[i + 1]);
            }
            groupItems.items = ArrayOfItems;
            return groupItems;
        }
    }

    public class GameHintLoader : Loader<GameHintConfig>
    {
        protected override string getFullPath
        {
            get
            {
                return Application.streamingAssetsPath + ConfigSettings.Configs.chapterFoldPath + "/GameHintConfig.csv";
            }
        }

        protected override string topicString
        {
            get
            {
                return "ID,Points_X_Y";
            }
        }

        protected override string Data2StringLine(GameHintConfig data)
        {
            StringBuilder info = new StringBuilder();
            info.Append(data.chapterID);            //章节ID
            for (int i = 0, iend = data.lines.Count; i < iend; i++)
            {
                // Each line starts with '+', so every cell after the first begins with '+'; the
                // reader strips it before splitting.
                info.AppendFormat(CultureInfo.InvariantCulture, "+{0}", data.lines[i].timeLine);
                for (int j = 0, jend = data.lines[i].points.Length; j < jend; j++)
                {
                    info.AppendFormat(CultureInfo.InvariantCulture, "+{0}+{1}", data.lines[i].points[j].x, data.lines[i].points[j].y);
                }
                info.Append(',');
            }
            return info.ToString().TrimEnd(new char[] { ',' });
        }

        /// <summary>
        /// The first cell is parsed separately because it also carries the chapter ID. An even part
        /// count, such as [4,0.5,1,2,3,4], means a time value is present and points start at index
        /// 2. An odd count has no time value: timeLine stays 0 and points start at index 1.
        /// </summary>
        protected override GameHintConfig Strings2Data(string[] streaming)
        {
            var hint = new GameHintConfig();
            string[] outerlebal = streaming[0].Split(new char[] { '+' });
            hint.chapterID = Int32.Parse(outerlebal[0]);
            hint.lines = new List<GameHintConfig.line>();
            List<Vector2> points = new List<Vector2>();
            GameHintConfig.line tmpl = new GameHintConfig.line();
            int start = 2;
            int end = 0;
            //防止读取到 01 旧版的 线条数据信息 ，现在已经增加了属性开关的线条信息内容
            if (outerlebal.Length % 2 == 1)
            {
                Debug.LogError("读取到 错误的/旧版的 线条数据信息，已经自动处理");
                start = 1;
            }
            else
            {
                tmpl.timeLine = float.Parse(outerlebal[1], CultureInfo.InvariantCulture);
            }
            // A chapter saved with no lines is written as just its ID; it reads back, after the
            // log, as one line with no points.
            end = outerlebal.Length;
            for (; start < end; start += 2)
            {
                points.Add(new Vector2(float.Parse(outerlebal[start], CultureInfo.InvariantCulture), float.Parse(outerlebal[start + 1], CultureInfo.InvariantCulture)));
            }
            tmpl.points = points.ToArray();
            hint.lines.Add(tmpl);
            //以及其他的header
            for (start = 1, end = streaming.Length; start < end; start++)
            {
                points = new List<Vector2>();
                tmpl = new GameHintConfig.line();
                // After stripping the leading '+', an odd count such as [1,5,6] means a time value
                // followed by coordinate pairs; an even count holds pairs only.
                string[] others = streaming[start].TrimStart(new char[] { '+' }).Split(new char[] { '+' });
                int startPtr = 1;
                //防止读取到 01 旧版的 线条数据信息 ，现在已经增加了属性开关的线条信息内容
                if (others.Length % 2 == 0)
                {
                    Debug.LogError("读取到 错误的/旧版的 线条数据信息，已经自动处理");
                    startPtr = 0;
                }
                else
                {
                    tmpl.timeLine = float.Parse(others[0], CultureInfo.InvariantCulture);
                }
                var endPtr = others.Length;
                for (; startPtr < endPtr; startPtr += 2)
                {
                    points.Add(new Vector2(float.Parse(others[startPtr], CultureInfo.InvariantCulture), float.Parse(others[startPtr + 1], CultureInfo.InvariantCulture)));
                }
                tmpl.points = points.ToArray();
                hint.lines.Add(tmpl);
            }
            return hint;
        }
    }

    /// <summary>
    /// 整章配置的封包
    /// </summary>
    public class ChapterConfigData
    {
        /// <summary>
        /// Filled only by Get, which builds it when all three records for a chapter exist.
        /// </summary>
        public BasicConfig basicConfig;
        public GameItemConfig itemConfig;
        public GameHintConfig hintConfig;
    }

    public class ChapterDataTools : com.puzzle.minigame.bases.MonoSingleton<ChapterDataTools>
    {
        /// <summary>
        /// 全局关卡数量
        /// </summary>
        public static int totalChapterCount { get; private set; }

        /// <summary>
        /// Created in Awake; their lists stay null until a load starts, which is why Get checks for
        /// null.
        /// </summary>
        public BasicConfigLoader loadBasicConfig { get; private set; }
        public ItemConfigLoader loadItemConfig { get; private set; }
        public GameHintLoader loadHintConfig { get; private set; }

        /// <summary>
        /// Guards against overlapping loads: a call made while loading returns without waiting or
        /// raising OnLoadEnd, and only logs its time.
        /// </summary>
        private bool isLoading;
        /// <summary>
        /// Called with the chapter count after each completed load.
        /// </summary>
        public Action<int> OnLoadEnd;

        private void OnDestroy()
        {
        }

        private void Awake()
        {
            loadBasicConfig = new BasicConfigLoader();
            loadItemConfig = new ItemConfigLoader();
            loadHintConfig = new GameHintLoader();
        }

        /// <summary>
        /// The three loaders fetch concurrently; WaitUntil checks each frame until all three report
        /// ready, then the count is taken and listeners are told.
        /// </summary>
        public IEnumerator Load()
        {
            var start = Time.realtimeSinceStartup;
            if (isLoading == false)
            {
                isLoading = true;
                StartCoroutine(loadBasicConfig.Load());
                StartCoroutine(loadItemConfig.Load());
                StartCoroutine(loadHintConfig.Load());
                yield return new WaitUntil(() =>
                {
                    return loadBasicConfig.isReady && loadItemConfig.isReady && loadHintConfig.isReady;
                });
                totalChapterCount = Utils.GetMin(loadBasicConfig.datas.Count, loadItemConfig.datas.Count, loadHintConfig.datas.Count);
                isLoading = false;
                if (OnLoadEnd != null)
                {
                    OnLoadEnd(totalChapterCount);
                }
            }
            var end = Time.realtimeSinceStartup;
            Debug.LogError("加载耗时 " + (end - start));
        }

        /// <summary>
        /// Every record in data must be non-null and Load must have started at least once, since
        /// each loader's Save reads the record's ID and its list. Reload starts Load by its method
        /// name, and it does so on every platform.
        /// </summary>
        public void Save(ChapterConfigData data, bool reload)
        {
            loadBasicConfig.Save(data.basicConfig);
            loadItemConfig.Save(data.itemConfig);
            loadHintConfig.Save(data.hintConfig);
            if (reload)
                StartCoroutine("Load");
        }

        /// <summary>
        /// Each list is scanned linearly and its first match is taken; unless all three lists have
        /// the ID, the result is null.
        /// </summary>
        public ChapterConfigData Get(int chapterID)
        {
            BasicConfig bc = null;
            if (loadBasicConfig.datas != null && loadBasicConfig.datas.Count != 0)
            {
                bc = loadBasicConfig.datas.FirstOrDefault(i => i.chapterID == chapterID);
            }
            GameItemConfig ic = null;
            if (loadItemConfig.datas != null && loadItemConfig.datas.Count != 0)
            {
                ic = loadItemConfig.datas.FirstOrDefault(j => j.chapterID == chapterID);
            }
            GameHintConfig hc = null;
            if (loadHintConfig.datas != null && loadHintConfig.datas.Count != 0)
            {
                hc = loadHintConfig.datas.FirstOrDefault(k => k.chapterID == chapterID);
            }
            if (null != bc && null != ic && null != hc)//保证读取基础信息，以及物品信息，以及重要的
            {
                return new ChapterConfigData { basicConfig = bc, itemConfig = ic, hintConfig = hc };
            }
            return null;
        }

        protected override void Init()
        {
        }

        protected override void DisInit()
        {
        }
    }
}
