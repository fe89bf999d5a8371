/*
 * Runs the dressing screen, where a pet's hats, glasses, weapons and characters are browsed,
 * equipped, or bought through a lottery. Opening the view wires the page toggles, loads the chosen
 * page, and builds the preview doll. Loading a page sorts the items into _data with the equipped
 * one first. It then hands the count to a ScrollSelectItem, whose recycled cards are filled
 * through UpdateSkinRect and wired by InitBtn. CurrentSelectType drives the cost, title and
 * lottery type. _characterDoll and _curKnife hold the single preview object and are destroyed
 * before any rebuild. _lastSelectType is kept after CloseView so the view can reopen on the same
 * page.
 */
using com.puzzle.minigame.framework.models;
using System.Collections.Generic;
using System.Linq;
using GameItem;
using UnityEngine;
using System;
using UnityEngine.UI;
using com.puzzle.minigame.bases;
using ConfigSettings;
using com.puzzle.minigame.framework;
using com.puzzle.minigame.framework.view;
using com.puzzle.minigame.manager;
using Random = System.Random;
using com.puzzle.minigame.model;
using com.puzzle.minigame.tools;

namespace com.puzzle.minigame.views
{
    public class DressingView : BaseView<DressingView>
    {
        private ItemType _lastSelectType = ItemType.Hat;
        private Dictionary<ItemType, Toggle> _pageToggleGroup;
        private GameObject _skinBtn;

        private ScrollRect _mainSr; //滑动框
        public ItemType CurrentSelectType;
        private Transform _viewRoot;
        private GameObject _characterDoll;
        private GameObject _curKnife;
        private Text _costText;
        private bool _readyIntoLottery;
        private List<DressingData> _data = new List<DressingData>();

        private Dictionary<BasicGameItemsData, Text> _totalItemTextDictionary;


        public override void OnDestroyInstance()
        {
        }

        public override void OnCreateInstance()
        {
        }

        /// <summary>
        /// Drops the per-open state so the next InitView rebuilds it. It also writes data to file
        /// and raises the event that opens the main view.
        /// </summary>
        public override void CloseView()
        {
            base.CloseView();
            _totalItemTextDictionary = null;
            _pageToggleGroup = null;
            _data = null;
            CSVTools.instance.WriteFile();
            EventManager.Instance.TriggerMiniGameEvent("MainView");
        }

        public void OnShopOpen()
        {
            if (null == ViewRoot) return;

            ViewRoot.SetActive(false);
        }

        public void OnShopClose()
        {
            if (null == ViewRoot) return;

            ViewRoot.SetActive(true);
        }

        /// <summary>
        /// The order matters here: _viewRoot must be set before anything calls Find. InitShop must
        /// run last because it reads _mainSr and the view tree.
        /// </summary>
        protected override void InitView()
        {
            CurrentSelectType = _lastSelectType;

            PopView();

            _viewRoot = ViewRoot.transform;
            _viewRoot.Find("Back").GetComponent<Button>().onClick.AddListener(CloseView);

            //资源加载
            _skinBtn = Resources.Load("prefabs/views/DressingViewNeed/SkinRect") as GameObject;

            _mainSr = _viewRoot.Find("Page/AllSkinRect").GetComponent<ScrollRect>();

            _viewRoot.Find("Stage/Buy").GetComponent<Button>().onClick.AddListener(ClickBuyBtn);
            _viewRoot.Find("Stage/Reward/Gold/Text").GetComponent<Text>().text = ConfigSettings.Configs.instance.shopSetting.DressingViewFreeCoin.ToString();
            RewardButton rButton = _viewRoot.Find("Stage/Reward").GetComponent<RewardButton>();
            if (null != rButton)
            {
                rButton.callBackReward += OnWatchedFreeCoinAd;
            }
            else
            {
                Debug.LogError("[DressingView]Lose Reward 组件");
            }

            GoldBtn.UpdateTexts();

            Model<MyUserData>.Instance.CheckItemsVisible();
            InitShop();
        }
        /// <summary>
        /// 执行购买操作
        /// </summary>
        private void ClickBuyBtn()
        {
            //防止按钮连续多次生成
            if (_readyIntoLottery) return;
            //依靠钱币数确定购买方式

            int cost = GetCost(instance.CurrentSelectType);
            // With too little gold nothing happens. The bonus item is chosen before any gold is
            // spent, so its ID goes into the payment record.
            if (Model<MyUserData>.Instance.Gold >= cost)//足够购买
            {
                var ret = LotteryView.instance.InitBonus();//初始化
                if (ret != null)
                {
                    CoinPainForArgs args = new CoinPainForArgs(cost, PainFor.GameItem, ret.ID);
                    bool res = Model<MyUserData>.Instance.ReleaseGold(cost, args, GoldBtn.GetInstanceInScene().textCompoent);
                    if (res)
                    {
                        _readyIntoLottery = true;
                        GoldBtn.GetInstanceInScene().ShowGoldTextEffect(cost, 1);
                        // The call is delayed by one second so the gold text effect can play
                        // before the view closes.
                        Invoke("CallLotteryFunction", 1);
                    }
                }

            }
        }
        /// <summary>
        /// 开出物品后参与关闭界面
        /// </summary>
        private void CallLotteryFunction()
        {
            CloseView();
            // This is recorded after CloseView so a later open returns to the page the purchase
            // was made from.
            _lastSelectType = CurrentSelectType;
            EventManager.Instance.TriggerMiniGameEvent("LotteryView");
        }

        private void OnWatchedFreeCoinAd()
        {
            // The old total is captured before AddGold so the effect can animate from the old
            // value to the new one.
            float previousMoney = Model<MyUserData>.Instance.Gold;
            int getMoney = ConfigSettings.Configs.instance.shopSetting.DressingViewFreeCoin;
            Model<MyUserData>.Instance.AddGold(getMoney,new CoinGetArgs(getMoney,FromType.Rewarded,ViewType.ShopView));
            CSVTools.instance.WriteFile();
            _viewRoot.Find("Stage/Reward").GetComponent<GoldAddEffect>().ShowEffect(previousMoney, Model<MyUserData>.Instance.Gold, GoldBtn.GetInstanceInScene().textCompoent);
        }

        /// <summary>
        /// Sets the page title from the selected type. Any type not listed leaves the text empty.
        /// </summary>
        private void UpdateTopic()
        {
            var t = _viewRoot.Find("Page/Topic");
            if (null == t)
            {
                Debug.LogError("DressingView not find TopicNode");
                return;
            }


            string nowText = string.Empty;
            switch (CurrentSelectType)
            {
                case ItemType.Character:
                    nowText = "Role";
                    break;
                case ItemType.Face:
                    nowText = "Glass";
                    break;
                case ItemType.Hat:
                    nowText = "Hat";
                    break;
                case ItemType.Knife:
                    nowText = "Weapon";
                    break;

            }

            t.GetComponent<Text>().text = nowText;
        }

        /// <summary>
        /// Fixed lottery price per page. For example, Hat costs 500 and Character costs 4000. Any
        /// other type gets 99999.
        /// </summary>
        private int GetCost(ItemType page)
        {
            int result = 99999;

            switch (page)
            {
                case ItemType.Character:
                    result = 4000;
                    break;
                case ItemType.Face:
                    result = 1000;
                    break;
                case ItemType.Hat:
                    result = 500;
                    break;
                case ItemType.Knife:
                    result = 1500;
                    break;

            }

            return result;
        }

        /// <summary>
        /// Clears the purchase lock from the last open, then loads the page. Setting the toggle in
        /// AddPageListener can also fire a load.
        /// </summary>
        private void InitShop()
        {
            _readyIntoLottery = false;
            AddPageListener();
            InitSkinItemInfo(_lastSelectType);
            InitCharacterDoll();
        }


        /// <summary>
        /// Restarts the scroller for the current _data. The new cards are filled once layout
        /// finishes.
        /// </summary>
        private void InitSelect()
        {
            ScrollSelectItemInitArgs args = new ScrollSelectItemInitArgs(_mainSr.content, _data.Count);
            args.OnInitFinish = (List<SkinRect> sRects) =>
            {
                foreach (SkinRect skinRect in sRects)
                {
                    UpdateSkinRect(skinRect);
                }
            };

            _viewRoot.Find("Stage/Buy/Gold/Text").GetComponent<UnityEngine.UI.Text>().text = GetCost(CurrentSelectType).ToString();

            ScrollSelectItem sSelect = _mainSr.gameObject.GetComponent<ScrollSelectItem>();
            // The component is added and subscribed only once per scroll object, so repeat page
            // loads do not stack duplicate UpdateSkinRect handlers.
            if (null == sSelect)
            {
                sSelect = _mainSr.gameObject.AddComponent<ScrollSelectItem>();
                sSelect.OnSkinNodeTurn += UpdateSkinRect;
            }

            sSelect.Init(args);
        }




        /// <summary>
        /// Fills a recycled card from its Id. The scroller's padding slots give Ids of -1 and
        /// _data.Count, and those cards are hidden. With 20 items, Ids -1 and 20 stay hidden and 0
        /// to 19 show.
        /// </summary>
        private void UpdateSkinRect(SkinRect node)
        {
            int id = node.Id;
            if (id < 0 || id >= _data.Count)
            {
                node.gameObject.SetActive(false);
                return;
            }

            node.gameObject.SetActive(true);

            var btn = node.InitBtn(_data[id]);
            InitBtn(btn, _data[id]);
        }


        private void AddPageListener(string nodeName, ItemType selectType)
        {
            Transform selectNode = _viewRoot.Find("Page/OnSelect/" + nodeName);

            if (null == selectNode) return;
            if (_pageToggleGroup == null)
            {
                _pageToggleGroup = new Dictionary<ItemType, Toggle>();
            }

            Toggle tog = selectNode.GetComponent<Toggle>();

            // The selected type is assigned on both on and off changes. Only a change to on
            // reloads the list.
            tog.onValueChanged.AddListener((bool b) =>
            {
                instance.CurrentSelectType = selectType;
                if (b)
                {
                    InitSkinItemInfo(selectType);
                }
                
            });
            if (!_pageToggleGroup.ContainsKey(selectType)) _pageToggleGroup.Add(selectType, tog);
        }

        private void AddPageListener()
        {
            AddPageListener("Hat", ItemType.Hat);
            AddPageListener("Glass", ItemType.Face);
            AddPageListener("Knife", ItemType.Knife);
            AddPageListener("Character", ItemType.Character);
            // Setting isOn fires onValueChanged only when the value changes, so an already-on
            // toggle causes no reload here.
            _pageToggleGroup[instance._lastSelectType].isOn = true;
        }

        public void RefreshView()
        {
            InitSkinItemInfo(CurrentSelectType);
            InitCharacterDoll();
        }



        /// <summary>
        /// 加载并且显示物品模型
        /// </summary>
        /// <param name="getType"></param>
        private void InitSkinItemInfo(ItemType getType)
        {
            // The title updates even if no item data exists. In that case the old _data is kept
            // and the scroller is not rebuilt.
            UpdateTopic();

            List<BasicGameItemsData> datas = Utils.GetItemData(getType);

            if (datas == null)
            {
                return;
            }

            _data = new List<DressingData>();

            // Negating the count sorts the items from highest itemNumber to lowest.
            var list = datas.OrderBy(x => -x.state.itemNumber);

            List<BasicGameItemsData> newList = new List<BasicGameItemsData>();

            BasicGameItemsData equipped = null;

            // Duplicates are skipped. The equipped item is held back and placed at index 0, so it
            // shows first.
            foreach (var data in list)
            {
                if (newList.Contains(data)) continue;
                if (Model<MyUserData>.Instance.IsEquipping(data))
                {
                    equipped = data;
                    continue;
                }

                newList.Add(data);
            }

            if (null != equipped)
            {
                newList.Insert(0, equipped);
            }



            foreach (var data in newList)
            {
                Sprite sprite = null;
                bool equip = false;

                // The icon and equipped flag come from the item's class type. Any other class type
                // leaves the sprite null and the flag false.
                switch (data.Type)
                {
                    case GameItemClassType.Character:
                        CharacterData d = (CharacterData)data;
                        sprite = CharacterData.LoadIcon(d);
                        equip = Model<MyUserData>.Instance.Character == d;
                        break;
                    case GameItemClassType.Dress:
                        SkinData sd = (SkinData)data;
                        sprite = SkinData.LoadIcon(data);
                        equip = Model<MyUserData>.Instance.EquippingSkins.ContainsValue(sd);
                        break;
                    case GameItemClassType.KnifeLight:
                        sprite = KnifeLightData.LoadIcon(data);
                        equip = Model<MyUserData>.Instance.KnifeLight == (KnifeLightData)data;
                        break;
                }

                _data.Add(new DressingData(data, GetCost(getType), sprite, equip));
            }

            //刷新渲染
            InitSelect();
        }

        /// <summary>
        /// 为每个按钮添加响应事件
        /// </summary>
        /// <param name="node"></param>
        private void InitBtn(Button btn, DressingData dressing)
        {
            if (null == btn)
            {
                Debug.LogError("Dressing error: InitBtn: no btn");
            }

            if (dressing.unlock)
            {
                // A click on the equipped item swaps in the type's default item. If there is no
                // default for a dress, the skin is unequipped and the doll is rebuilt without it.
                // If data is null afterwards, nothing is equipped.
                btn.onClick.AddListener(() =>
                {
                    BasicGameItemsData data = dressing.LinkData;
                    bool equip = Model<MyUserData>.Instance.IsEquipping(data);

                    if (equip)
                    {
                        var emptyData = BasicGameItemsData.GetDefault<BasicGameItemsData>(data.Type);
                        if (null == emptyData && data.Type == GameItemClassType.Dress)
                        {
                            Model<MyUserData>.Instance.UnEquipSkin(data.ID);
                            InitCharacterDoll();
                        }

                        data = emptyData;
                    }

                    if (data != null)
                    {
                        //换装
                        switch (data.Type)
                        {
                            case GameItemClassType.Character:
                                InitCharacterDoll(data.ID);
                                break;
                            case GameItemClassType.Dress:

                                // A dress needs a doll to wear it, so the doll is built first if
                                // there is none.
                                if (null == _characterDoll) InitCharacterDoll();
                                if (null != _characterDoll)
                                {
                                    Model<MyUserData>.Instance.EquipSkin(data.ID);
                                    WearInDressingView(data);
                                }
                                break;
                            case GameItemClassType.KnifeLight:
                                // A weapon preview replaces the doll. Both objects are destroyed
                                // at once, so only the knife shows under the same parent.
                                Transform curKnifeNode = _viewRoot.Find("Doll");
                                if (null != _curKnife) GameObject.DestroyImmediate(_curKnife);
                                if (null != _characterDoll) GameObject.DestroyImmediate(_characterDoll);
                                KnifeLightData knife = (KnifeLightData)data;
                                GameObject prefab = KnifeLightData.LoadPrefab(knife);
                                _curKnife = new GameObject("knife_show");
                                _curKnife.transform.SetParent(curKnifeNode);
                                _curKnife.transform.localPosition = Vector3.zero;
                                _curKnife.transform.localScale = Vector3.one;

                                GameObject go = GameObject.Instantiate(prefab, _curKnife.transform);
                                go.transform.localScale = Vector3.one;
                                // The prefab and its first child go on the UI layer so the camera
                                // that draws the dressing view renders them.
                                go.layer = LayerMask.NameToLayer("UI");
                                go.transform.GetChild(0).gameObject.layer = LayerMask.NameToLayer("UI");
                                var particleSystem = go.GetComponent<ParticleSystem>();
                                // Local scaling makes the particles follow the transform's scale.
                                particleSystem.scalingMode = ParticleSystemScalingMode.Local;
                                _curKnife.AddComponent<Test_8>().mul = 16f;

                                Model<MyUserData>.Instance.KnifeLight = knife;

                                KnifeEffectController.instance.UpdateKnife();
                                break;
                        }

                    }
                    //在界面上显示穿戴信息
                    SkinRect[] rects = SkinRect.GetAllActive();
                    foreach (var rect in rects)
                    {
                        rect.UpdateItemByEquip();
                    }
                });
            }
            else
            {
                if (dressing.LinkData.itemJurisdiction == ItemJurisdictionBelone.VIP)
                {
                    btn.onClick.AddListener(() =>
                    {
                        //关闭与购买按钮的监听
                        EventManager.Instance.TriggerMiniGameEvent("SaleView");
                        CloseView();
                    });
                }
                else
                {
                    btn.onClick.AddListener(ClickBuyBtn);
                }
            }
        }

        /// <summary>
        /// Both overloads update the equipped state and then redraw the doll's skin. They need
        /// _characterDoll to exist.
        /// </summary>
        private void WearInDressingView(BasicGameItemsData data, bool unEquip = false)
        {
            if (data == null) return;
            WearInDressingView(data.ID, unEquip);
        }

        //穿着到猫试试上
        private void WearInDressingView(int dataID, bool unEquip = false)
        {
            if (unEquip)
            {
                Model<MyUserData>.Instance.UnEquipSkin(dataID);
                //内部参数尚未更新，暂不知道已经装备的代码
            }
            else
            {
                Model<MyUserData>.Instance.EquipSkin(dataID);
            }

            _characterDoll.GetComponent<Cat>().UpdateSkin();
        }

        /// <summary>
        /// Rebuilds the single preview object. A dataID of -1 reloads the current character. Any
        /// other ID switches to that bag character and makes it current, but only if it is a
        /// CharacterData.
        /// </summary>
        private void InitCharacterDoll(int dataID = -1)
        {
            RectTransform dollParent = _viewRoot.Find("Doll") as RectTransform;

            if (null != _characterDoll)
            {
                GameObject.DestroyImmediate(_characterDoll);
            }
            if (null != _curKnife)
            {
                GameObject.DestroyImmediate(_curKnife);
            }
            _characterDoll = null;

            //角色还原操作
            if (dataID == -1)
            {
                _characterDoll = Model<MyUserData>.Instance.Character.LoadPrefab();
            }
            else
            {
                //角色变换操作
                CharacterData data = Model<MyUserData>.Instance.GetBag(dataID) as CharacterData;
                if (data != null)
                {
                    _characterDoll = GameItem.CharacterData.LoadPrefab(data);
                    //修改相应物品的钱包值
                    Model<MyUserData>.Instance.Character = data;
                }
            }

            if (null == dollParent)
            {
                Debug.LogError("not find mat");
                return;
            }
            //猫猫的实际预制体生成
            _characterDoll = GameObject.Instantiate(_characterDoll, dollParent);
            // Removing the Rigidbody2D stops physics from moving the preview.
            GameObject.Destroy(_characterDoll.GetComponent<VanishGameGoods>());
            GameObject.Destroy(_characterDoll.GetComponent<Rigidbody2D>());
            _characterDoll.layer = LayerMask.NameToLayer("UI");

            // Drawing order is set before the skins are applied below.
            StartSetObjLayer(_characterDoll.GetComponent<Cat>());
            _characterDoll.transform.position = dollParent.transform.position;
            _characterDoll.transform.localScale = Vector3.one;

            //内部参数尚未更新，暂不知道已经装备的代码放置时序位置，所以先记录在生成角色之后
            List<SkinData> oldData = new List<SkinData>();
            if (Model<MyUserData>.Instance.EquippingSkins != null)
            {
                foreach (var data in Model<MyUserData>.Instance.EquippingSkins)
                {
                    oldData.Add(data.Value);
                }
            }
            foreach (var d in oldData)
            {
                WearInDressingView(d);
            }
        }


        /// <summary>
        /// The doll is drawn above everything already in the UI layer group. For example, with
        /// maxOrder 100 the base order is 110.
        /// </summary>
        private void StartSetObjLayer(Cat cat)
        {
            if (null == cat) return;
            LayerGroup layer = LayerGroup.UILayer;
            int orderInLayer = Model<LayerManager>.Instance.layerGroup[layer].maxOrder + 10;
            cat.OrderInLayer = orderInLayer;
            SetGameObjectLayer(cat.transform, layer, orderInLayer);
        }

        /// <summary>
        /// Walks the children recursively, but not the root itself. Each SpriteRenderer's own
        /// sortingOrder is added to the base, so a renderer at 3 with a base of 110 gets 113 and
        /// keeps its order relative to the other parts.
        /// </summary>
        private void SetGameObjectLayer(Transform trans, LayerGroup layer, int orderInLayer)
        {
            if (null == trans) return;
            foreach (Transform t in trans)
            {
                SpriteRenderer r = t.GetComponent<SpriteRenderer>();
                if (null != r)
                {
                    Model<LayerManager>.Instance.SetLayer(r, layer, r.sortingOrder + orderInLayer);
                }
                SetGameObjectLayer(t, layer, orderInLayer);
            }
        }
    }
}
