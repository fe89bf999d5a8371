/*
 * Runs a prize draw shown as a vertical reel of icon cells. InitBonus builds the prize pool for
 * the dressing category, and CreateBonus picks one item and grants it. InitView wires the UI and
 * starts UIInit, which builds the cells, gives their positions to the nested BonusRectUI and then
 * runs StartLottery. StartLottery ramps a shared speed with DOTween while IMoveOneStep moves every
 * cell one row down and recycles the lowest cell to the top; Update drives that motion each frame
 * while update is true. When the reel slows, the chosen icon goes on the top cell, the reel runs
 * five more steps, the cell is punched and the result popup opens, where confirming equips the
 * item.
 */
using com.puzzle.minigame.framework.view;
using com.puzzle.minigame.framework.models;
using com.puzzle.minigame.model;
using com.puzzle.minigame.bases;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using GameItem;
using com.puzzle.minigame.manager;
using DG.Tweening;

namespace com.puzzle.minigame.views
{
    public class LotteryView : BaseView<LotteryView>
    {
        Transform viewRoot = null;
        GridLayoutGroup bgContent = null, bonusContent = null;
        Sprite lotteryBg;

        #region 全局

        /// <summary>
        /// Seconds between the punch animation in OnLotteryEnd and PopupResult.
        /// </summary>
        private float waitResult = 1;
        /// <summary>
        /// Index of the drawn prize in both bonusSprites and _bonusDatasList; -1 until
        /// CreateBonusIndex runs.
        /// </summary>
        private int lastBonusIndex = -1;
        /// <summary>
        /// Cells built by UIInit. One is destroyed there, so ten stay on the reel, and rectNumber /
        /// 2 sets the five slowdown steps in StartLottery.
        /// </summary>
        private int rectNumber = 11;
        /// <summary>
        /// Gates Update. It is set in InitView and cleared in CloseView; IMoveOneStep waits on
        /// motion that only Update produces, so while this is false a running step never finishes.
        /// </summary>
        bool update = false;

        public override void OnDestroyInstance()
        {

        }

        public override void OnCreateInstance()
        {
            lotteryBg = Resources.Load<Sprite>("views/UI_Lottery/ui-lottery-bottom1@2x");
        }

        private void Update()
        {
            if (!update) return;
            UpdateMove();
        }

        private void UpdateText()
        {
            GoldBtn.UpdateTexts();
        }

        #endregion

        #region 跑马灯

        /// <summary>
        /// One reel cell: a background and an icon transform that move together. The static members
        /// are shared by all cells, so there is a single reel; UIInit sets startPos, resetPos,
        /// perDistance and firstOne after layout, and StartLottery tweens currentSpeed.
        /// </summary>
        private class BonusRectUI
        {
            //速度
            public static float currentSpeed = 20;
            //过渡时间
            public static float moveTime = 0.2f;

            //最初位置 重置位置
            public static Vector2 startPos, resetPos;
            //每格距离
            public static float perDistance;

            /// <summary>
            /// The cell with the highest y. ResetToStart stacks the recycled cell one perDistance
            /// above it and then takes its place.
            /// </summary>
            public static BonusRectUI firstOne;

            public BonusRectUI(RectTransform rectBg, RectTransform skin)
            {
                this.rectBg = rectBg;
                this.skin = skin;
                skinImage = this.skin.gameObject.GetComponent<Image>();

                canRestart = false;
            }
            public RectTransform rectBg { get; private set; }
            public RectTransform skin { get; private set; }

            private Image skinImage;
            //重置条件
            public bool canRestart { get; private set; }

            /// <summary>
            /// Position that UpdateMove moves both transforms toward; Vector2.zero means no target
            /// yet.
            /// </summary>
            private Vector2 curTarget;

            /// <summary>
            /// Enables the icon, which UIInit creates disabled, and sizes it to its sprite.
            /// </summary>
            public void SetNativeSize()
            {
                if (skin.GetComponent<Image>())
                {
                    skin.GetComponent<Image>().enabled = true;
                    skin.GetComponent<Image>().SetNativeSize();
                }
            }

            /// <summary>
            /// Both calls write curTarget and the skin's call runs last, so the target comes from
            /// the skin's position and UpdateMove applies it to both transforms.
            /// </summary>
            public void Move(int step = 1)
            {
                MoveTogether(rectBg, step);
                MoveTogether(skin, step);
            }

            private void MoveTogether(RectTransform trans, int step)
            {
                Vector2 pos = trans.anchoredPosition;
                // Snaps y back to the grid line nearer startPos, because the C# float remainder
                // keeps the dividend's sign, then goes step rows lower. With perDistance 242, an
                // offset of -250 gives remainder -8, so y snaps to -242 and the target is -484; an
                // offset of +242 gives remainder 0 and a target of 0.
                float temp = (pos.y - startPos.y) % perDistance;
                pos.y -= temp;
                pos.y -= step * perDistance;

                curTarget = pos;
            }

            public void UpdateMove()
            {
                // A target of exactly (0,0) counts as no target, so the cell stays still.
                if (curTarget == Vector2.zero) return;
                float speed = currentSpeed;

                // MoveTowards moves at most currentSpeed units per call, and this runs once per
                // frame from Update, so the speed is in units per frame.
                rectBg.anchoredPosition = Vector2.MoveTowards(rectBg.anchoredPosition, curTarget, speed);
                skin.anchoredPosition = Vector2.MoveTowards(skin.anchoredPosition, curTarget, speed);

                // Once the background reaches the removed slot's y, the cell is ready to be
                // recycled; IMoveOneStep waits on this flag for the queue head.
                if (rectBg.anchoredPosition.y <= resetPos.y)
                {
                    canRestart = true;
                }
            }

            public void SetSkin(int index = -1)
            {
                SetResultIcon(skinImage, index);
            }

            /// <summary>
            /// Index -1 picks a random sprite; integer Random.Range excludes the upper bound, so
            /// the pick is any index from 0 to Length - 1. bonusSprites is read through the view's
            /// singleton instance.
            /// </summary>
            public static void SetResultIcon(Image compoent, int index)
            {
                if (index == -1)
                {
                    index = UnityEngine.Random.Range(0, instance.bonusSprites.Length);
                }
                compoent.sprite = instance.bonusSprites[index];
                compoent.SetNativeSize();
            }

            /// <summary>
            /// Recycles this cell by placing it one row above the current top cell, with its target
            /// set to that spot so it stays there until the next Move. It then gets a random icon
            /// and becomes firstOne. canRestart is cleared so this cell waits again until it next
            /// reaches resetPos.
            /// </summary>
            public void ResetToStart(int offset = 0)
            {
                canRestart = false;
                Vector2 pos = firstOne.rectBg.anchoredPosition;
                pos.y = pos.y + perDistance;
                rectBg.anchoredPosition = pos;
                skin.anchoredPosition = pos;

                curTarget = pos;

                SetSkin(-1);
                SetNativeSize();
                firstOne = this;
            }
        }

        /// <summary>
        /// Cells in vertical order, with the lowest y at the head and firstOne at the tail; Pop
        /// keeps this order by rotating the head to the tail.
        /// </summary>
        Queue<BonusRectUI> bonus;

        /// <summary>
        /// Both grids get the same cell size and spacing so each background lines up with its icon,
        /// and each is made tall enough for rectNumber cells: 210 * 11 + 32 * 10 = 2630.
        /// </summary>
        IEnumerator UIInit()
        {
            bonus = new Queue<BonusRectUI>();
            Vector2 cellSize = new Vector2(210, 210);
            Vector2 spacing = new Vector2(40, 32);
            // One row pitch, 210 + 32 = 242.
            BonusRectUI.perDistance = cellSize.y + spacing.y;

            float totalHeight = cellSize.y * rectNumber + spacing.y * (rectNumber - 1);

            bgContent.cellSize = cellSize;
            bgContent.spacing = spacing;
            RectTransform bgTrans = bgContent.GetComponent<RectTransform>();
            bgTrans.sizeDelta = new Vector2(bgTrans.sizeDelta.x, totalHeight);

            bonusContent.cellSize = cellSize;
            bonusContent.spacing = spacing;
            RectTransform bonusTrans = bonusContent.GetComponent<RectTransform>();
            bonusTrans.sizeDelta = new Vector2(bonusTrans.sizeDelta.x, totalHeight);

            List<BonusRectUI> brui = new List<BonusRectUI>();

            for (int i = 0; i < rectNumber; i++)
            {
                GameObject bg = new GameObject("ItemBackGround_" + i);
                bg.transform.SetParent(bgContent.transform);
                RectTransform rect = bg.AddComponent<RectTransform>();
                rect.localScale = Vector3.one;
                Image Bgimage = bg.AddComponent<Image>();
                Bgimage.sprite = lotteryBg;
                rect.localPosition = Vector3.zero;

                GameObject skin = new GameObject("Skin" + i);
                skin.transform.SetParent(bonusContent.transform);
                RectTransform bonusRect = skin.AddComponent<RectTransform>();
                bonusRect.localScale = Vector3.one;
                Image skinImage = skin.AddComponent<Image>();
                // Kept hidden until SetNativeSize runs after layout.
                skinImage.enabled = false;
                bonusRect.localPosition = Vector3.zero;

                BonusRectUI br = new BonusRectUI(rect, bonusRect);

                br.SetSkin(-1);

                brui.Add(br);
            }
            // Enqueued in reverse so the last-created cell is at the head, matching the queue's
            // lowest-first order.
            for (int i = rectNumber - 1; i >= 0; i--)
            {
                bonus.Enqueue(brui[i]);
            }

            

            // Waits for the grids to place the new children, then disables them so they stop
            // overriding the positions the reel sets by hand.
            yield return new WaitForEndOfFrame();
            bgContent.enabled = false;
            bonusContent.enabled = false;
            foreach (BonusRectUI br in brui)
            {
                br.SetNativeSize();
            }

            //最下面那个和最上面的无法同时完整显示，消除一个
            BonusRectUI lastBr = bonus.Dequeue();
            Destroy(lastBr.rectBg.gameObject);
            Destroy(lastBr.skin.gameObject);

            // startPos is the origin for MoveTogether's snapping, and resetPos, the destroyed
            // cell's slot, is where a cell becomes ready to recycle. The destroyed cell can still
            // be read here because Destroy takes effect later in the frame.
            BonusRectUI.startPos = brui[0].rectBg.anchoredPosition;
            BonusRectUI.resetPos = brui[brui.Count - 1].rectBg.anchoredPosition;
            BonusRectUI.firstOne = brui[0];
            brui = null;

            yield return new WaitForSeconds(0.5f);
            yield return StartLottery();
        }


        /// <summary>
        /// Spins the reel: speed starts at 0, is tweened up to maxSpeed, held, then eased to
        /// midSpeed, while whole-row steps run back to back.
        /// </summary>
        IEnumerator StartLottery()
        {
            //从0开始
            BonusRectUI.currentSpeed = 0;
            //加速减速时间
            float accelInTime = 1, accelOutTime = 1;
            //结果init time
            float finalTime = 1.5f;
            //最高速度
            float maxSpeed = 100;
            //减速后的慢速度
            float midSpeed = 40;
            //最低速度
            float minSpeed = 5;
            //快速速度时间
            float fastTime = 2;

            bool finish = false;

            // Timing is 1 s up to 100, a 2 s delay, then 1 s down to 40, so finish is set about 4
            // s in. OnComplete is attached to the sequence, so it fires after both tweens.
            Sequence mysequence = DOTween.Sequence();
            //加速
            mysequence.Append(DOTween.To(() => { return BonusRectUI.currentSpeed; }, x => BonusRectUI.currentSpeed = x, maxSpeed, accelInTime));
            //减速
            mysequence.Append(DOTween.To(() => { return BonusRectUI.currentSpeed; }, x => BonusRectUI.currentSpeed = x, midSpeed, accelOutTime).SetDelay(fastTime)).OnComplete(() => { finish = true; });

            // finish is checked only between steps, so the spin ends at the first step boundary
            // after the sequence completes, and the step count depends on frame rate.
            while (!finish)
            {
                yield return IMoveOneStep();
            }
            // The prize icon goes on firstOne, the cell just recycled to the top, and its icon
            // transform is kept for the punch in OnLotteryEnd.
            BonusRectUI.firstOne.SetSkin(lastBonusIndex);
            finalSkinImageInBonus = BonusRectUI.firstOne.skin;

            // Not awaited: speed eases toward minSpeed over 1.5 s while the final steps run.
            DOTween.To(() =>
            {
                return BonusRectUI.currentSpeed;
            }, x => BonusRectUI.currentSpeed = x, minSpeed, finalTime);

            // Counting from rectNumber / 2 - 1 down to 0 gives five steps with 11 cells, which
            // carries the prize cell five rows down before OnLotteryEnd.
            for (int i = rectNumber / 2 - 1; i >= 0; i--)
            {
                yield return IMoveOneStep();
            }


            OnLotteryEnd();
        }

        /// <summary>
        /// One reel step: gives every cell a target one row lower, waits until the head has reached
        /// resetPos, then recycles it to the top through Supplement.
        /// </summary>
        IEnumerator IMoveOneStep()
        {
            foreach (BonusRectUI br in bonus)
            {
                br.Move();
            }
            yield return new WaitUntil(() => { return bonus.Peek().canRestart; });
            Supplement();
        }

        void UpdateMove()
        {
            foreach (BonusRectUI br in bonus)
            {
                br.UpdateMove();
            }
        }

        BonusRectUI Pop()
        {
            BonusRectUI inst = bonus.Dequeue();
            bonus.Enqueue(inst);
            return inst;
        }

        void Supplement(int offset = 0)
        {
            BonusRectUI inst = Pop();
            inst.ResetToStart(offset);
        }

        /// <summary>
        /// Icons for the prize pool, filled by InitBonus in the same order as _bonusDatasList, so
        /// one index names the same item in both.
        /// </summary>
        public Sprite[] bonusSprites;

        /// <summary>
        /// 获取开奖索引
        /// </summary>
        /// <param name="max"></param>
        void CreateBonusIndex(int max)
        {
            // Integer Random.Range excludes max, giving 0 to max - 1.
            lastBonusIndex = UnityEngine.Random.Range(0, max);
        }

        BasicGameItemsData lastBonus;
        List<BasicGameItemsData> _bonusDatasList;

        /// <summary>
        /// Draws the prize at most once per opening. A cached lastBonus is returned unchanged, so
        /// repeat calls neither redraw nor grant again until CloseView clears it.
        /// </summary>
        BasicGameItemsData CreateBonus()
        {
            if (lastBonus != null)
            {
                return lastBonus;
            }
            CreateBonusIndex(bonusSprites.Length);
            int i = 0;
            // Walks the list to lastBonusIndex; this relies on _bonusDatasList holding as many
            // items as bonusSprites.
            foreach (var item in _bonusDatasList)
            {
                if (i == lastBonusIndex)
                {
                    lastBonus = item;
                    break;
                }
                ++i;
            }
            if(lastBonus.state.countDown>0)
            {
                lastBonus.state.countDown = -1;
            }
            if (lastBonus != null)
            {
                // The item is granted here, before any animation plays, and the CSV write follows.
                Model<MyUserData>.Instance.AddItem(new ItemGetArgs(1, lastBonus, FromType.PaidGold, ViewType.DressingView));
            }
            MonoSingleton<tools.CSVTools>.instance.WriteFile();
            return lastBonus;
        }
        #endregion

        /// <summary>
        /// Expects InitBonus to have filled bonusSprites and _bonusDatasList. CreateBonus here
        /// usually returns the item already drawn there, and its icon is put on the popup image
        /// before the reel starts.
        /// </summary>
        protected override void InitView()
        {
            PopView();
            viewRoot = GameObject.Find("LotteryView_ui").transform;
            viewRoot.Find("BackGround/BackButton").GetComponent<Button>().onClick.AddListener(CloseView);
            bgContent = viewRoot.Find("BackGround/MainScrollView/Viewport/BackContent").GetComponent<GridLayoutGroup>();
            bonusContent = viewRoot.Find("BackGround/MainScrollView/Viewport/SkinContent").GetComponent<GridLayoutGroup>();
            popupView = viewRoot.Find("PopupView");
            skinResult = viewRoot.Find("PopupView/MessageBackGround/NewSkinBackGround/SkinImage").GetComponent<Image>();

            // Scrolling is turned off so the user cannot drag the reel while code moves it.
            viewRoot.Find("BackGround/MainScrollView").GetComponent<ScrollRect>().enabled = false;
            viewRoot.Find("PopupView/MessageBackGround/OKButton").GetComponent<Button>().onClick.AddListener(() => { MakeSure(true); });
            viewRoot.Find("PopupView/MessageBackGround/CloseButton").GetComponent<Button>().onClick.AddListener(() => { MakeSure(false); });

            // Set before UIInit starts so cell motion runs as soon as StartLottery issues targets.
            update = true;
            UpdateText();
            CreateBonus();
            BonusRectUI.SetResultIcon(skinResult, lastBonusIndex);

            // Started by name, so renaming UIInit breaks this call without a compile error.
            StartCoroutine("UIInit");
        }

        #region 检查UI

        Transform popupView = null;

        Image skinResult;

        private void TogglePopupView(bool enable)
        {
            popupView.gameObject.SetActive(enable);
        }

        #endregion

        /// <summary>
        /// Builds the prize pool for the category selected in DressingView, adding each item's icon
        /// and data together. Returns null without drawing when the category yields no icons;
        /// otherwise returns CreateBonus's item, which is also granted.
        /// </summary>
        public GameItem.BasicGameItemsData InitBonus()
        {
            IEnumerable itemDatasList = null;
            _bonusDatasList = new List<GameItem.BasicGameItemsData>();
            List<Sprite> icons = new List<Sprite>();
            switch (BaseView<DressingView>.instance.CurrentSelectType)
            {
                case ItemType.Hat:
                    itemDatasList = Utils.GetLock(new SkinSlot[] { SkinSlot.hat });
                    foreach (BasicGameItemsData item in itemDatasList)
                    {
                        icons.Add(SkinData.LoadIcon(item));
                        _bonusDatasList.Add(item);
                    }
                    break;
                case ItemType.Face:
                    itemDatasList = Utils.GetLock(new SkinSlot[] { SkinSlot.glasses, SkinSlot.nose, SkinSlot.ears });

                    foreach (BasicGameItemsData item in itemDatasList)
                    {
                        icons.Add(SkinData.LoadIcon(item));
                        _bonusDatasList.Add(item);
                    }
                    break;
                case ItemType.Character:
                    itemDatasList = Utils.Get(GameItemClassType.Character, true);

                    foreach (CharacterData item in itemDatasList)
                    {
                        // Only characters with Simple jurisdiction enter the pool.
                        if (item.itemJurisdiction == ItemJurisdictionBelone.Simple)
                        {
                            icons.Add(CharacterData.LoadIcon(item));
                            _bonusDatasList.Add(item);
                        }
                    }
                    break;
                case ItemType.Knife:
                    itemDatasList = Utils.Get(GameItemClassType.KnifeLight, true);
                    foreach (KnifeLightData item in itemDatasList)
                    {
                        icons.Add(KnifeLightData.LoadIcon(item));
                        _bonusDatasList.Add(item);
                    }
                    break;
                default: break;
            }
            if (icons.Count == 0)
            {
                return null;
            }
            bonusSprites = icons.ToArray();
            return CreateBonus();
        }

        /// <summary>
        /// Handles both popup buttons. OK equips the prize and closes the view; the close button
        /// only hides the popup and leaves the view open.
        /// </summary>
        private void MakeSure(bool equip)
        {
            TogglePopupView(false);
            if (equip)
            {
                //切换角色
                Debug.LogError(string.Format("change skin {0}", lastBonusIndex));
                // ChangeCharacter and EquipSkin both get the prize ID whatever its type; a knife
                // light is also set as the current one.
                Model<MyUserData>.Instance.ChangeCharacter(lastBonus.ID);
                Model<MyUserData>.Instance.EquipSkin(lastBonus.ID);

                KnifeLightData tempData = lastBonus as KnifeLightData;
                if (tempData != null)
                {
                    Model<MyUserData>.Instance.KnifeLight = tempData;
                }
                CloseView();
            }
        }

        RectTransform finalSkinImageInBonus;
        /// <summary>
        /// Punches the prize cell's scale, then shows the popup after waitResult seconds; Invoke
        /// looks up PopupResult by name.
        /// </summary>
        void OnLotteryEnd()
        {
            //UI Ready
            //播动画
            finalSkinImageInBonus.DOPunchScale(Vector3.one * 1.1f, 1, 2, 1f);
            Invoke("PopupResult", waitResult);
        }

        void PopupResult()
        {
            TogglePopupView(true);
        }

        #region 关闭
        /// <summary>
        /// Clears the drawn prize and the pools so the next opening draws again, stops per-frame
        /// motion, and sends the player back to DressingView.
        /// </summary>
        public override void CloseView()
        {
            base.CloseView();
            bonus = null;
            update = false;
            bonusSprites = null;
            _bonusDatasList = null;
            lastBonus = null;
            CSharpSingletion<EventManager>.Instance.TriggerMiniGameEvent("DressingView");
        }

        #endregion
    }
}
