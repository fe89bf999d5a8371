/*
 * Drives the chapter-selection screen. Three page objects are built once and recycled as a
 * carousel: the centre one shows the selected page's chapter buttons, and the side ones are
 * blanked. Arrow buttons, horizontal swipes in Update and unlocking all go through TweenSelect.
 * TweenSelect shifts the page index, rotates the pages list, animates every page by one offset and
 * refreshes the centre page and header texts. InitView must run first, since it sets viewRoot and
 * the text references and starts page creation. Unlocking spends gold or takes a video reward,
 * saves the unlocked page and advances to it.
 */
#region

using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using com.puzzle.minigame.bases;
using com.puzzle.minigame.framework.models;
using com.puzzle.minigame.framework.view;
using com.puzzle.minigame.manager;
using com.puzzle.minigame.model;
using com.puzzle.minigame.tools;
using ConfigSettings;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

#endregion

namespace com.puzzle.minigame.views
{
    /// <summary>
    /// 选择章节视图控制器
    /// </summary>
    public class ChooseChapter : BaseView<ChooseChapter>
    {
        /// <summary>
        /// 页面间的偏移
        /// </summary>
        private float pagesOffset = 1200;

        /// <summary>
        /// 视图位置与UI编辑器上的ui的root对应
        /// </summary>
        private Transform viewRoot;

        /// <summary>
        /// tweenFinishi blocks a new page tween until a running one completes, so rapid taps or
        /// swipes cannot rotate the page list twice mid-animation. pageAnimFinish gates the
        /// CurSelectPageIndex setter.
        /// </summary>
        private bool pageAnimFinish = true;
        private bool tweenFinishi = true;

        /// <summary>
        /// 章节关卡按钮prefab
        /// </summary>
        private GameObject chapterBtn;

        /// <summary>
        /// 顶层为页面预制件
        /// </summary>
        private GameObject chapterPage;

        /// <summary>
        /// 章节上下翻页按钮.KeepSlient
        /// </summary>
        private Button chapterRightBtn, chapterLeftBtn;

        /// <summary>
        /// 最大翻页数
        /// </summary>
        private int SelectPageIndexMax
        {
            // Treated as the highest valid page index, inclusive, not as a count. The setter
            // clamps to it, and TweenSelect and UpdateTopicText compare the index against it for
            // equality.
            get { return CSVTools.getTotalPageNumber; }
        }

        /// <summary>
        /// 当前在看的页面
        /// </summary>
        private int m_curSelectPage;

        private int CurSelectPageIndex
        {
            // The getter floors at 0, so a negative backing value reads as the first page.
            get { return Mathf.Max(0, m_curSelectPage); }
            set
            {
                // While pageAnimFinish is false, assignments are dropped and the index stays
                // unchanged.
                if (!pageAnimFinish)
                    return;
                // Clamps to 0..SelectPageIndexMax. With a maximum of 4, 7 becomes 4 and -1 becomes
                // 0. A negative maximum is raised to 0.
                m_curSelectPage = Mathf.Clamp(value, 0, Mathf.Max(0, SelectPageIndexMax));
            }
        }

        /// <summary>
        /// 当前使用的页面
        /// </summary>
        private List<RectTransform> pages;

        /// <summary>
        /// viewRoot下的ScrollView
        /// </summary>
        private ScrollRect scrollRect;

        /// <summary>
        /// 显示当前关卡数字
        /// </summary>
        private Text levelField;

        /// <summary>
        /// 显示当前页面数字
        /// </summary>
        private Text pageText;

        /// <summary>
        /// 显示当前章节星星数字
        /// </summary>
        private Text starField;

        /// <summary>
        /// 关卡按钮上的星星被点亮时显示的图标
        /// </summary>
        private Sprite starIcon;

        /// <summary>
        /// 关卡按钮上的星星未被点亮时显示的图标
        /// </summary>
        private Sprite noStarIcon;

        /// <summary>
        /// coming soon at view root
        /// </summary>
        private Transform comingSoon;

        public override void OnCreateInstance()
        {
            // CreatePage and CreateBtns instantiate these prefabs and SetStart uses these sprites,
            // so all four must be loaded before pages are built.
            starIcon = PoolManager.instance.LoadSprite("views/chapter", "12");
            noStarIcon = PoolManager.instance.LoadSprite("views/chapter", "11");
            chapterBtn = Resources.Load("prefabs/others/ChapterBtn") as GameObject;
            chapterPage = Resources.Load("prefabs/others/PagePoint") as GameObject;
        }

        public override void OnDestroyInstance()
        {
        }

        protected override void InitView()
        {
            // The saved page index is applied before the pages are built, because CreateBtns fills
            // the centre page's buttons from CurSelectPageIndex.
            CurSelectPageIndex = Model<MyUserData>.Instance.UserNowPageIndex;
            //设置根
            viewRoot = GameObject.Find("ChooseChapter_ui").transform;

            viewRoot.Find("unclock_win/Buy").GetComponent<Button>().onClick.AddListener(ClickBuyBtn);
            // A rewarded video unlocks through the same Unlock path as buying, but without
            // spending gold.
            viewRoot.Find("unclock_win/WatchVideo").GetComponent<RewardButton>().callBackReward = Unlock;

            //设置返回主界面回调
            viewRoot.Find("ChapterBackBtn").GetComponent<Button>().onClick.AddListener(ClickBackBtn);

            //设置上下翻页回调
            chapterRightBtn = viewRoot.Find("Choose_page/bg/ChapterRightBtn").GetComponent<Button>();
            chapterRightBtn.onClick.AddListener(SelectPageRight);

            chapterLeftBtn = viewRoot.Find("Choose_page/bg/ChapterLeftBtn").GetComponent<Button>();
            chapterLeftBtn.onClick.AddListener(SelectPageLeft);

            //获取ScrollView和Text的引用
            scrollRect = viewRoot.Find("Chapters").GetComponent<ScrollRect>();
            pageText = viewRoot.Find("Choose_page/bg/ChapterCountText").GetComponent<Text>();
            levelField = viewRoot.Find("TopicLevelText").GetComponent<Text>();
            starField = viewRoot.Find("Choose_page/bg/ChapterStarText").GetComponent<Text>();

            comingSoon = viewRoot.Find("ComingSoon");

            //初始化页面并且更新文本信息
            StartCoroutine("PagesInit");
            // Pages are created by a coroutine started by name, while the header texts are filled
            // at once. UpdateTopicText reads only viewRoot lookups and user data, not the pages
            // list.
            UpdateTopicText();
        }

        private void ClickBuyBtn()
        {
            // If gold is below the configured price, nothing happens. Otherwise gold is deducted
            // with a record naming the page being unlocked, the gold label is passed along, and
            // the page is unlocked.
            int price = ConfigSettings.Configs.instance.shopSetting.UnlockChapterCoin;
            if (Model<MyUserData>.Instance.Gold >= price)
            {
                Debug.LogError("花金币解锁，章节 = " + nextPageIndex);
                Model<MyUserData>.Instance.ReleaseGold(price, new CoinPainForArgs(price, PainFor.UnlockPage, nextPageIndex),
                    viewRoot.Find("GoldBtn/ChooseChapterGoldText").GetComponent<Text>());
                Unlock();
            }
        }

        /// <summary>
        /// The page holding the chapter after the furthest one reached (UserGoChapterIndex + 1),
        /// which is the page an unlock applies to.
        /// </summary>
        private int nextPageIndex => Utils.ChapterIndex2PageIndex(Model<MyUserData>.Instance.UserGoChapterIndex + 1);

        private void Unlock()
        {
            // The target page is read once, before anything changes, so the unlock, the saved file
            // and the later comparison all use the same page.
            int pageIndexForUnLock = nextPageIndex;
            Debug.LogError("UNLOCK CHAPTER" + pageIndexForUnLock);
            Model<MyUserData>.Instance.GetUserChapterData().UnLockPage(pageIndexForUnLock);
            // The chapter data is written right after the page is unlocked, so the unlock
            // persists.
            CSVTools.instance.WriteFile();
            ToggleUnlockWindow(false);
            UpdateSelectChapterBtnsText();

            Debug.LogError(CurSelectPageIndex + "," + pageIndexForUnLock);
            // When the viewer is on an earlier page than the one just unlocked, the carousel
            // advances by one page. It moves only one step, even if the gap is larger.
            if (CurSelectPageIndex < pageIndexForUnLock)
            {
                Debug.LogError("SELECT");
                TweenSelect(false);
            }

        }

        public void ToggleUnlockWindow(bool enable)
        {
            // Both lookups are checked, so calling this before InitView, or when the window is not
            // in the hierarchy, does nothing.
            if (null != viewRoot && null != viewRoot.Find("unclock_win"))
                viewRoot.Find("unclock_win").gameObject.SetActive(enable);
        }

        /// <summary>
        /// 返回首页按钮回调
        /// </summary>
        private void ClickBackBtn()
        {
            // The view closes itself first, then asks the event system by name to show the main
            // view.
            CloseView();
            EventManager.Instance.TriggerMiniGameEvent(nameof(MainView));
        }

        private void PurchaseFunction()
        {
            EventManager.Instance.TriggerMiniGameEvent(nameof(ShopView));
        }

        private void EnterGame()
        {
            CloseView();
            // Every unlocked chapter button calls this after storing its chapter index. The game
            // is reached through the named EnterGameCut event.
            EventManager.Instance.TriggerMiniGameEvent("EnterGameCut");
        }

        private float dragDistance
        {
            // Screen.width is an integer, so the division truncates before conversion: a
            // 1080-pixel-wide screen gives 360, and 1000 gives 333.
            get { return Screen.width / 3; }
        }

        private void Update()
        {
            // A release whose horizontal travel from the press exceeds a third of the screen width
            // counts as a swipe. Vertical travel is ignored.
            if (Input.GetMouseButtonDown(0))
                mouseDownPos = Input.mousePosition;

            if (Input.GetMouseButtonUp(0))
            {
                mouseUpPos = Input.mousePosition;

                if (Mathf.Abs(mouseUpPos.x - mouseDownPos.x) > dragDistance)
                {
                    // Dragging leftwards (release x smaller than press x) brings the next page in,
                    // and dragging rightwards brings the previous one, matching the arrow buttons.
                    if ((mouseUpPos - mouseDownPos).x < 0)
                    {
                        SelectPageRight();
                    }
                    else
                    {
                        SelectPageLeft();
                    }
                }

                // Positions are zeroed after each release, so a release without a recorded press
                // is measured from the origin.
                mouseDownPos = Vector2.zero;
                mouseUpPos = Vector2.zero;
            }
        }

        private Vector2 mouseDownPos, mouseUpPos;

        private void TweenSelect(bool moveRight)
        {
            // The move is refused when the view root is gone, while a previous tween is still
            // running, or when it would leave the page range: moving right at index 0, or left at
            // the last index.
            if (null == ViewRoot)
                return;
            if (!tweenFinishi)
                return;
            if (CurSelectPageIndex == 0 && moveRight)
                return;
            if (CurSelectPageIndex == SelectPageIndexMax && !moveRight)
                return;

            tweenFinishi = false;
            float time = .5f;
            Ease tweenEase = Ease.OutBack;
            // moveRight means the pages slide right by one offset, revealing the previous page.
            // The sign of pageOffset is reused for both the recycle position and the final shift.
            float pageOffset = pagesOffset * (moveRight ? 1 : -1);
            // leftPos and rightPos lie one offset beyond the outermost pages. With pages at -1200,
            // 0 and 1200: moveRight true gives pageOffset 1200 and leftPos.x -2400; moveRight
            // false gives pageOffset -1200 and rightPos.x 2400.
            Vector2 leftPos = pages[0].anchoredPosition;
            leftPos.x -= pageOffset;
            Vector2 rightPos = pages[pages.Count - 1].anchoredPosition;
            rightPos.x -= pageOffset;

            if (moveRight)
            {
                // The index changes before the pages are rotated, so the centre refresh below uses
                // the new page number.
                CurSelectPageIndex -= 1;

                // The rightmost page jumps to -2400, is blanked and becomes pages[0]. After the
                // +1200 shift below, the pages sit at -1200, 0 and 1200 again, with the former
                // left page in the centre.
                pages[pages.Count - 1].anchoredPosition = leftPos;
                ResetChapterBtnsText(pages[pages.Count - 1]);
                var temp = pages[pages.Count - 1];
                pages.Insert(0, temp);
                pages.RemoveAt(pages.Count - 1);
            }
            else
            {
                CurSelectPageIndex += 1;

                // Mirror case: the leftmost page jumps to 2400, is blanked and is appended. The
                // -1200 shift then brings the former right page to 0.
                pages[0].anchoredPosition = rightPos;
                ResetChapterBtnsText(pages[0]);

                var temp = pages[0];
                pages.Add(temp);
                pages.RemoveAt(0);
            }

            // The list order matches left to right after the rotation. Each tween's completion
            // clears the busy flag and, unless the last page is selected, hides the coming-soon
            // marker that UpdateSelectChapterBtnsText may have attached.
            foreach (var item in pages)
            {
                Vector2 pos = item.anchoredPosition;

                pos.x += pageOffset;
                item.DOAnchorPos(pos, time).SetEase(tweenEase).OnComplete(() =>
                {
                    tweenFinishi = true;
                    if (CurSelectPageIndex != SelectPageIndexMax)
                        comingSoon.gameObject.SetActive(false);
                });
            }

            // 改变scroll target
            RectTransform target = pages[pages.Count / 2];
            // The scroll target and button texts switch to the new centre page at once, while the
            // pages are still animating.
            SetScrollTarget(target);
            UpdateSelectChapterBtnsText();

            // The unlock window opens only when the newly selected page is locked and the chapter
            // after the furthest one reached is also locked.
            if (!Utils.CheckUnlockPage(CurSelectPageIndex) && !Utils.CheckUnlockChapter(Model<MyUserData>.Instance.UserGoChapterIndex + 1))
            {
                ToggleUnlockWindow(true);
            }
        }

        /// <summary>
        /// target 是ScrollRect下的一个页面
        /// 章节下的页面不会影响ScrollRect的静止状态
        /// </summary>
        /// <param name="target"></param>
        private void SetScrollTarget(RectTransform target)
        {
            // The ScrollRect's viewport and content are repointed to the centre page and its first
            // child, so scrolling acts only on the page in view.
            scrollRect.viewport = target;
            scrollRect.content = target.GetChild(0) as RectTransform;
        }

        private void SelectPageLeft()
        {
            // The left arrow shows the previous page, so it asks TweenSelect to slide the pages
            // right.
            TweenSelect(true);
        }
        private void SelectPageRight()
        {
            TweenSelect(false);
        }

        /// <summary>
        /// 初始化页面
        /// </summary>
        /// <returns></returns>
        private IEnumerator PagesInit()
        {
            // Three pages: one centred and one on each side for the carousel.
            yield return CreatePage(3);
        }

        /// <summary>
        /// 创建页面，包括创建按钮 然后改变ScrollTarget
        /// </summary>
        /// <param name="page_count">只能是奇数</param>
        private IEnumerator CreatePage(int pageCount)
        {
            
            //某些东西需要对中间的那个进行操作
            
            
            if (pageCount % 2 == 0)
                Debug.LogError("[ChooseChapter] CreatePage 需要一个偶数参数");
            // The list is rebuilt from scratch. With pageCount 3, i runs -1, 0, 1, giving Page-1,
            // Page0 and Page1 at x -1200, 0 and 1200, in the left-to-right order TweenSelect
            // relies on.
            pages = new List<RectTransform>();

            for (int i = -(pageCount / 2); i <= (pageCount / 2); i++)
            {
                Transform parent = GameObject.Find("Chapters").transform;
                var page = Instantiate(chapterPage);
                page.name = "Page" + i;
                page.transform.SetParent(parent);
                page.transform.localPosition = Vector3.zero;
                page.transform.localScale = Vector2.one;
                Vector2 pos = Vector2.zero;
                pos.x += pagesOffset * i;
                // Anchors and pivot are copied from the prefab and sizeDelta is zeroed, so each
                // page spans its anchor rectangle and is then offset horizontally.
                page.gameObject.GetComponent<RectTransform>().anchorMin = ((RectTransform)chapterPage.transform).anchorMin;
                page.gameObject.GetComponent<RectTransform>().anchorMax = ((RectTransform)chapterPage.transform).anchorMax;
                page.GetComponent<RectTransform>().pivot = ((RectTransform)chapterPage.transform).pivot;
                page.GetComponent<RectTransform>().anchoredPosition = pos;
                page.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
                
                bool updateText = false;
                // Only the centre page (i == 0) gets real button texts. The side pages keep the
                // prefab state until they rotate into the centre.
                if (i == 0)
                    updateText = true;
                CreateBtns(page.transform.Find("ChapterBtns"), updateText);
                pages.Add(page.transform as RectTransform);
            }

            // pageCount / 2 is the centre index, which is 1 for three pages.
            SetScrollTarget(pages[pageCount / 2]);

            yield return null;
        }

        /// <summary>
        /// 为一个页面创建按钮
        /// </summary>
        /// <param name="content"></param>
        /// <param name="updateText"></param>
        private void CreateBtns(Transform content, bool updateText = false)
        {
            GridLayoutGroup grid = content.GetComponent<GridLayoutGroup>();

            //布局
            float width = content.GetComponent<RectTransform>().rect.width;
            // Cells are 40% of the content width, twice across; 5 rows of cell height plus spacing
            // cover the 10 buttons.
            width *= 0.4f;
            grid.cellSize = new Vector2(width, width * 1.7f);
            grid.spacing = new Vector2(width * 0.1f, width * 0.07f);

            // Each row takes a cell height plus vertical spacing. For a content width of 1000:
            // cells are 400 by 680, spacing is 40 by 28, rows are 708 high, and the content
            // becomes 3540 tall.
            float btn_height = (grid.cellSize.y + grid.spacing.y);
            Vector2 new_size = content.gameObject.GetComponent<RectTransform>().sizeDelta;
            {
                new_size.y = btn_height * 5;
                content.gameObject.GetComponent<RectTransform>().sizeDelta = new_size;
                // The content is moved down by half its new height, -1770 in that example.
                content.gameObject.GetComponent<RectTransform>().anchoredPosition = Vector2.zero + new Vector2(0, -content.gameObject.GetComponent<RectTransform>().sizeDelta.y / 2);
            }

            //实例化关卡按钮
            for (int i = 0; i < CSVTools.CHAPTER_PER_PAGE; i++)
            {
                var btn = Instantiate(chapterBtn);
                // Buttons are named ChapterBtn0 upward. UpdateSelectChapterBtnsText and
                // ResetChapterBtnsText find them by these names.
                btn.name = "ChapterBtn" + i;
                btn.transform.SetParent(content);
                btn.transform.localScale = Vector2.one;
                // With updateText, the button is filled from the current page index. Otherwise it
                // keeps its prefab state.
                if (updateText)
                    UpdateChapterBtnText(btn.transform as RectTransform, CurSelectPageIndex, i);
            }
        }


        /// <summary>
        /// 更新Scene显示内容text
        /// </summary>
        private void UpdateTopicText()
        {
            // Labels are 1-based. With CHAPTER_PER_PAGE of 10 and page index 2, the text reads
            // Level 21-30 and Chapter 3.
            levelField.text = "Level " + (CurSelectPageIndex * CSVTools.CHAPTER_PER_PAGE + 1).ToString() + "-" + ((CurSelectPageIndex + 1) * CSVTools.CHAPTER_PER_PAGE).ToString();
            pageText.text = "Chapter " + (CurSelectPageIndex + 1);
            starField.text = Model<MyUserData>.Instance.GetUserStarsInPage(CurSelectPageIndex) + "/" + Model<MyUserData>.Instance.GetPageMaxStar;
            // The unlock prompt counts stars on the saved UserNowPageIndex page, not the page on
            // screen, against a fixed target of 20.
            string s = Model<MyUserData>.Instance.GetUserStarsInPage(Model<MyUserData>.Instance.UserNowPageIndex) + "/20";
            viewRoot.Find("unclock_win/Topic").GetComponent<Text>().text = "Collect " + s + " Stars to Unlock";
            viewRoot.Find("unclock_win/Buy/Text").GetComponent<Text>().text = ConfigSettings.Configs.instance.shopSetting.UnlockChapterCoin.ToString();
            GoldBtn.UpdateTexts();
            var choosePage = GameObject.Find("Choose_page");
            if (null != choosePage)
            {
                GameObject left = choosePage.transform.Find("bg/ChapterLeftBtn").gameObject;
                GameObject right = choosePage.transform.Find("bg/ChapterRightBtn").gameObject;
                if (null != left || right)
                {
                    // The left arrow is hidden on the first page and the right one on the last,
                    // matching the limits TweenSelect enforces.
                    left.SetActive(CurSelectPageIndex != 0);
                    right.SetActive(CurSelectPageIndex != SelectPageIndexMax);
                }
            }
        }
        /// <summary>
        /// 在一个page进入ScrollViewRect中间的时候调用
        /// 更新章节按钮上的文本
        /// </summary>
        private void UpdateSelectChapterBtnsText()
        {

            // After any rotation, the middle of the list is the page in view.
            RectTransform page = pages[pages.Count / 2];
            for (int i = 0; i < CSVTools.CHAPTER_PER_PAGE; i++)
            {
                var button = page.Find("ChapterBtns/ChapterBtn" + i);
                UpdateChapterBtnText(button as RectTransform, CurSelectPageIndex, i);
            }
            // On the last page, the shared coming-soon marker is moved onto the centre page and
            // shown. A later tween's completion hides it again.
            if (CurSelectPageIndex == SelectPageIndexMax)
            {
                comingSoon.SetParent(page);
                (comingSoon as RectTransform).anchoredPosition = Vector2.zero;
                comingSoon.gameObject.SetActive(true);
            }
            // Header texts are refreshed too, so every centre refresh keeps the page number, stars
            // and arrows in step.
            UpdateTopicText();
        }


        private void UpdateChapterBtnText(RectTransform button, int pageIndex, int indexInthisPage)
        {
            //index 章节索引
            int btnIndex = indexInthisPage + pageIndex * CSVTools.CHAPTER_PER_PAGE;
            // btnIndex is the absolute chapter: with 10 per page, page 2 and slot 3 give 23,
            // labelled Level 24. Only unlocked chapters get a click handler and a picture; locked
            // buttons keep the lock state they already had.
            if (Utils.CheckUnlockChapter(btnIndex))
            {
                //1.关卡解锁显示
                button.transform.Find("lock").gameObject.SetActive(false);
                //2.设置关卡点击事件
                Button btn = button.GetComponent<Button>();
                // Listeners are cleared first because recycled pages refill the same buttons, and
                // each refresh would otherwise add another handler.
                btn.onClick.RemoveAllListeners();
                btn.onClick.AddListener(() =>
                {
                    // The lambda captures this button's btnIndex, so each button enters its own
                    // chapter.
                    Model<MyUserData>.Instance.UserNowChapterIndex = btnIndex;
                    EnterGame();
                });
                //3.如果还没有加载过图标，就开始TryLoadPic中
                Image pic = button.transform.Find("loadpic").GetComponent<Image>();
                // A picture is requested only while the image has no sprite. ResetBtnText clears
                // the sprite, so a recycled button loads the right picture.
                if (pic.sprite == null)
                {
                    object[] parameter = { pic, btnIndex };
                    // StartCoroutine by name takes a single argument, so the image and the chapter
                    // index travel together in an object array.
                    StartCoroutine("TryUpdatePic", parameter);
                }
            }

            // Stars are looked up through Utils.PageIndex2Chapter rather than btnIndex. The stars
            // and label are set for locked buttons as well.
            int starCount = Model<MyUserData>.Instance.GetUserStars(Utils.PageIndex2Chapter(pageIndex, indexInthisPage));
            SetStart(button.GetComponent<RectTransform>(), starCount);
            button.transform.Find("Top/ChapterBtnLevelText").gameObject.GetComponent<Text>().text =
                "Level " + (btnIndex + 1);
        }
        private void ResetChapterBtnsText(Transform parent)
        {
            for (int i = 0; i < CSVTools.CHAPTER_PER_PAGE; i++)
            {
                var button = parent.Find("ChapterBtns/ChapterBtn" + i);
                ResetBtnText(button as RectTransform);
            }
        }
        private void ResetBtnText(RectTransform button)
        {
            // Returns the button to a locked state: lock shown, no click handler, no picture, all
            // stars unlit and a bare Level label. Nothing from the previous page shows while it is
            // off-screen.
            button.transform.Find("lock").gameObject.SetActive(true);
            button.GetComponent<Button>().onClick.RemoveAllListeners();
            Image pic = button.transform.Find("loadpic").GetComponent<Image>();
            pic.sprite = null;

            SetStart(button.GetComponent<RectTransform>(), 0);
            button.transform.Find("Top/ChapterBtnLevelText").gameObject.GetComponent<Text>().text = "Level ";
        }

        private IEnumerator TryUpdatePic(object[] values)
        {
            // Waits one frame, then loads this chapter's saved snapshot if one exists. values[0]
            // is the Image and values[1] the chapter index.
            yield return null;
            int absChapterIndex = (int)values[1];
            if (Model<MyUserData>.Instance.UserGoChapterIndex >= 0)
            {
                var path = Application.persistentDataPath + "/onMobileSavedScreen" + absChapterIndex + ".png";
                if (File.Exists(path))
                {
                    string url = Utils.GetUrl(path);
                    // The using block disposes the WWW after the load. On an error the image stays
                    // without a sprite, so a later refresh requests the picture again.
                    using (WWW www = new WWW(url))
                    {
                        yield return www;
                        if (string.IsNullOrEmpty(www.error))
                        {
                            (values[0] as Image).sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), Vector2.one * .5f);
                        }
                    }
                }
            }
        }

        private void SetStart(RectTransform parent, int count)
        {
            // A negative count leaves the stars as they are. Otherwise the first count stars are
            // lit and the rest, up to MAX_STAR_PER_CHAPTER, are unlit. With a maximum of 3 and
            // count 2, Star1 and Star2 are lit and Star3 unlit.
            if (count < 0)
                return;
            // i carries over from the first loop, so the second loop starts at the first unlit
            // star.
            int i = 0;

            for (; i < count; i++)
            {
                parent.Find("Star" + (i + 1)).GetComponent<Image>().sprite = starIcon;

            }
            //设置未通关的星星的图标
            for (; i < MyUserData.MAX_STAR_PER_CHAPTER; i++)
            {
                parent.Find("Star" + (i + 1)).GetComponent<Image>().sprite = noStarIcon;
            }
        }

        public static IEnumerator LoadPicFromFile(int pageIndex)
        {
            // Runs only once a chapter has been reached. It builds one path per chapter slot of
            // the given page, then loads each existing file in turn, waiting for each load and
            // disposing it afterwards.
            if (Model<MyUserData>.Instance.UserGoChapterIndex >= 0)
            {
                int photoCount = CSVTools.CHAPTER_PER_PAGE;
                string[] photopath = new string[photoCount];
                for (int i = 0; i < photoCount; i++)
                {
                    // The chapter index is added before it joins the text: page 1 and slot 3 give
                    // "...Screen13.png", as the snapshots are saved per chapter.
                    photopath[i] = Application.persistentDataPath + "/onMobileSavedScreen" + (pageIndex * photoCount + i) + ".png";
                }
                WWW[] picpath = new WWW[photoCount];
                for (int i_l = 0; i_l < photoCount; i_l++)
                {
                    if (File.Exists(photopath[i_l]))
                    {
                        if (i_l >= photopath.Length)
                            break;
                        picpath[i_l] = new WWW("file://" + photopath[i_l]);
                        yield return picpath[i_l];
                        if (string.IsNullOrEmpty(picpath[i_l].error))
                        {
                            Texture2D localTv = picpath[i_l].texture;
                        }
                        picpath[i_l].Dispose();
                    }
                }
            }
            yield return null;
        }
    }
}
