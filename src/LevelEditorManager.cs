using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using com.puzzle.minigame.bases;
using com.puzzle.minigame.model;
using com.puzzle.minigame.manager;
using com.puzzle.minigame.framework.models;
using System;
using com.puzzle.minigame.framework.view;
using com.puzzle.minigame.views;
/// <summary>
/// 传入关卡数据；管理UI按钮等 
//  编辑器操作逻辑：
//  阻碍物分为个体组合，组合为多个个体叠加。个体和组合通过GameItemOperation挂载区分。
//  通过创建GameItemOperation操作后，返回GameItemOperation实例，交由编辑器管理
/// </summary>
public class LevelEditorManager : MonoSingleton<LevelEditorManager>
{
    private static int lastEditorID = -1;
    private bool saveHint = false;
    public static ChapterConfig.ChapterConfigData data { get; private set; }
    public static Canvas mainCanvas;
    private static ChapterConfig.ChapterConfigData lastDataForSaveHint;
    public static bool IsPointerOverUIObject()
    {
        if (EventSystem.current == null)
            return false;
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);
        return results.Count > 0;
    }
    #region UiUtils
    private void AddInputFileListener(string findContent, UnityAction<string> callBack)
    {
        InputField iptFile = GameObject.Find(findContent).GetComponentInChildren<InputField>();
        iptFile.onValueChanged.AddListener(callBack);
    }
    private void AddDropDownListener(string findContent, UnityAction<int> callBack)
    {
        Dropdown dropdown = GameObject.Find(findContent).GetComponentInChildren<Dropdown>();
        dropdown.onValueChanged.AddListener(callBack);
    }
    private void AddSliderListener(string findContent, UnityAction<float> callBack)
    {
        Slider slider = GameObject.Find(findContent).GetComponentInChildren<Slider>();
        slider.onValueChanged.AddListener(callBack);
    }
    private void AddToggleListener(string findContent, UnityAction<bool> callBack)
    {
        Toggle toggle = GameObject.Find(findContent).GetComponentInChildren<Toggle>();
        toggle.onValueChanged.AddListener(callBack);
    }

    #endregion

    #region ButtonClick
    private void OnDestroy()
    {
        data = null;
        mainCanvas = null;
    }
    /// <summary>
    /// 关卡保存逻辑
    /// 不是时间，而是Object的关系。
    /// 不能创建组合，只有通过添加GameItemOperation组件的才能成为组合物品
    /// </summary>
    private void SaveItemInScene()
    {
        GameItemOperation[] objs = FindObjectsOfType<GameItemOperation>();
        List<ChapterConfig.GameItemConfig.ItemInfo> infoCache = new List<ChapterConfig.GameItemConfig.ItemInfo>();
        for (int i = 0; i < objs.Length; i++)
        {
            if (objs[i].gameObject.transform.localScale == Vector3.zero)
            {
                Debug.LogError("[LevelEditorManager]" + objs[i].name + " scale = 0,ignore");
                continue;
            }
            if (null == objs[i].attachParent)
            {
                infoCache.Add(objs[i].GenerateItemInfo());
            }
            else
            {
                //做物品依附关系修改时，应在保存时再次修改GameItemOperation上的itemInfo的数据。使其与界面上参数数据一致
                objs[i].attachParent.GetComponent<GameItemOperation>().itemInfo.attach = objs[i].GenerateItemInfo();
            }
        }
        data.itemConfig.items = infoCache.ToArray();
    }
    private void SaveChapterID()
    {
        data.itemConfig.chapterID = data.basicConfig.chapterID;
        data.hintConfig.chapterID = data.basicConfig.chapterID;
    }
    private void Save()
    {
        MonoSingleton<ChapterConfig.ChapterDataTools>.instance.Save(data, true);
        ShowEditorHint("<Color=red>保存成功 关卡ID:" + data.basicConfig.chapterID + "</Color>");
    }
    private void SaveEditWhenLeaveGame()
    {
        if (saveHint)
        {
            data.hintConfig.lines = MonoSingleton<GameHintManager>.instance.hints;
            data.basicConfig.lineLimit = (float)Slicer2DController.instance.curDrawingLenth;
        }
        MonoSingleton<ChapterConfig.ChapterDataTools>.instance.Save(data, false);
    }
    private void Load()
    {
        int id = data.basicConfig.chapterID;
        var config = MonoSingleton<ChapterConfig.ChapterDataTools>.instance.Get(id);
        if (config == null)
        {
            ShowEditorHint(string.Format("不存在ID={0}的关卡", id));
            return;
        }
        UpdateChapterInfomation(config.basicConfig);
        Clear();
        CreateItemsAfterLoad(config.itemConfig);
        MonoSingleton<GameHintManager>.instance.UpdateHint(config.hintConfig);
        MonoSingleton<ChapterConfig.ChapterDataTools>.instance.StartCoroutine("Load");
        data = config;
        ShowEditorHint(string.Format("加载场景 {0}", id));
    }
    private void Clear()
    {
        ShowEditorHint("清除场景");
        GameItemOperation[] objs = FindObjectsOfType<GameItemOperation>();
        for (int i = 0, count = objs.Length; i < count; i++)
        {
            DestroyImmediate(objs[i].gameObject);
        }
        ///删除线
        Slicer2D[] lines = FindObjectsOfType<Slicer2D>();
        foreach (var item in lines)
        {
            DestroyImmediate(item.gameObject);
        }
        ResetItemInformation();
        MonoSingleton<GameHintManager>.instance.ClearHint();
        DataInit(true);
    }
    private void Attach()
    {
        if (null != GameItemOperation.select)
        {
            if (GameItemOperation.setAttri == GameItemSetAttribute.Attach)
            {
                GameItemOperation.setAttri = GameItemSetAttribute.Null;
            }
            else
            {
                GameItemOperation.setAttri = GameItemSetAttribute.Attach;
            }
        }
    }
    #endregion

    #region UnityCallback
    private void DoLoadEnd(int count)
    {
        ShowEditorHint("重新读取关卡,总关卡数 = " + count);
    }
    private void DataInit(bool dontClearBasicConfig = false)
    {
        if (dontClearBasicConfig)
        {

        }
        else
        {
            data = new ChapterConfig.ChapterConfigData();
            data.basicConfig = new ChapterConfig.BasicConfig();
            data.basicConfig.playerLimit = new ChapterConfig.BasicConfig.PlayerLimit[PLAYER_LIMIT_COUNT];
            data.basicConfig.playerLimitParameter = new int[PLAYER_LIMIT_COUNT];
        }
        data.itemConfig = new ChapterConfig.GameItemConfig();
        data.hintConfig = new ChapterConfig.GameHintConfig();
        data.hintConfig.lines = new List<ChapterConfig.GameHintConfig.line>();
    }
    private void Awake()
    {
        Debug.LogError("[LevelEditorManager]Awake");
        MonoSingleton<ChapterConfig.ChapterDataTools>.instance.OnLoadEnd += DoLoadEnd;
    }

    IEnumerator StartGame()
    {
        Screen.SetResolution(606,1080,FullScreenMode.MaximizedWindow);
        yield return new WaitForEndOfFrame();
        Model<MyUserData>.Instance.UserNowChapterIndex = data.basicConfig.chapterID;
        lastEditorID = data.basicConfig.chapterID;
        lastDataForSaveHint = MonoSingleton<ChapterConfig.ChapterDataTools>.instance.Get(data.basicConfig.chapterID);
        MonoSingleton<LevelEditorManager>.instance.Clear();
        yield return new WaitForEndOfFrame();
        CSharpSingletion<EventManager>.Instance.TriggerMiniGameEvent("EnterGameCut");
        yield return InitGame();
        Destroy(mainCanvas.gameObject);
    }
    IEnumerator InitGame()
    {
        Button[] btns = FindObjectsOfType<Button>();
        foreach (Button item in btns)
        {
            if (item.name == "HintAd")
            {
                continue;
            }
            if (item.name == "game_restart")
            {
                // Taken off first, so each restart keeps one listener instead of adding another.
                item.onClick.RemoveListener(RestartGame);
                item.onClick.AddListener(RestartGame);
            }
            else
            {
                item.onClick.RemoveAllListeners();
            }
        }
        Fish.AllowIntoVictoryView = false;
        GameObject btn = GameObject.Find("pause_btn");
        Slicer2DController.instance.AddResultEvent(MonoSingleton<GameHintManager>.instance.OnSliceEnd);
        Slicer2DController.instance.drawingLenthLimit = -1;
        btn.GetComponent<Button>().onClick.AddListener(() =>
        {
            data = lastDataForSaveHint;
            // A chapter never saved has no record to keep the hint in; Start makes new data.
            if (null != data)
                MonoSingleton<LevelEditorManager>.instance.SaveEditWhenLeaveGame();
            Debug.LogError("linelenth = " + Slicer2DController.instance.curDrawingLenth);
            SceneManager.LoadScene("EditorDraw");
            BaseView<CuttingGame>.instance.CloseView();
            MonoSingleton<LevelEditorManager>.instance.StartCoroutine("Start");

        }
        );
        MonoSingleton<GameHintManager>.instance.startTime = Time.time;
        yield return null;
    }
    void RestartGame()
    {
        StartCoroutine(InitGame());
    }
    IEnumerator Start()
    {
        yield return new WaitUntil(() => { return null != GameObject.Find("MainCanvas"); });
        mainCanvas = GameObject.Find("MainCanvas").GetComponent<Canvas>();

        // 设置屏幕分辨率
#if UNITY_STANDALONE
        Screen.SetResolution(1920, 1080, FullScreenMode.FullScreenWindow);
#endif
        ResetItemInformation();
        yield return new WaitForEndOfFrame();
        DataInit(false);
        editorHintText = new List<string>();
        if (lastEditorID != -1)
        {
            data.basicConfig.chapterID = lastEditorID;
            Load();
        }
        patrolEndPoint = Resources.Load("levelEditor/Line/patrolPoint") as GameObject;
        patrolEndPoint.SetActive(false);
        GameObject.Find("SaveBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            SaveItemInScene();
            SaveChapterID();
            Save();
        }
        );
        GameObject.Find("LoadBtn").GetComponent<Button>().onClick.AddListener(Load);
        GameObject.Find("ClearBtn").GetComponent<Button>().onClick.AddListener(Clear);
        GameObject.Find("Attach").GetComponent<Button>().onClick.AddListener(Attach);
        GameObject.Find("ExitApplication").transform.Find("Window/ExitRect/ExitGame").gameObject.GetComponent<Button>().onClick.AddListener(QuitApplication);
        GameObject.Find("EnterGame").GetComponent<Button>().onClick.AddListener(() =>
        {
            StartCoroutine("StartGame");
        }
        );
        AddInputFileListener("ChapterID", (s) => { int id; if (int.TryParse(s, out id)) data.basicConfig.chapterID = id; });
        AddDropDownListener("ChallengeType", (i) => { data.basicConfig.challengeType = (ChapterConfig.BasicConfig.ChallengeType)i; });
        AddDropDownListener("ChapterModel", (i) => { data.basicConfig.chapterMode = (ChapterConfig.BasicConfig.ChapterMode)i; });
        AddDropDownListener("TargetType", (i) => { data.basicConfig.targetType = (ChapterTargetType)i; });
        for (int i = 0; i < PLAYER_LIMIT_COUNT; ++i)
        {
            var n = i;
            AddDropDownListener("PlayerLimit" + i, (p) => { data.basicConfig.playerLimit[n] = (ChapterConfig.BasicConfig.PlayerLimit)p; });
        }
        for (int i = 0; i < PLAYER_LIMIT_COUNT; ++i)
        {
            var n = i;
            AddInputFileListener("PlayerLimitParameter" + n, (s) => { int p; if (int.TryParse(s, out p)) data.basicConfig.playerLimitParameter[n] = p; });
        }
        AddSliderListener(
            "ScreenHeight",
            (f) =>
            {
                data.basicConfig.screenHeightScale = (int)f;
                GameObject.Find("ScreenHeightTextProgress").GetComponent<Text>().text = f.ToString();
            }
        );
        AddSliderListener(
            "ScreenWidth",
            (f) =>
            {
                data.basicConfig.screenWidthScale = (int)f;
                GameObject.Find("ScreenWidthTextProgress").GetComponent<Text>().text = f.ToString();
            }
        );
        AddToggleListener("HasBondaryToggle", (b) => { data.basicConfig.hasBoundary = b; });
        AddToggleListener("RecordingHintToggle", (b) => { saveHint = b; });

        AddToggleListener("PatrolEnable", (b) => { if (null != GameItemOperation.select) { GameItemOperation.select.itemInfo.patrolEnable = b; } });
        GameObject.Find("SetPatrolEndBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            if (null != GameItemOperation.select)
            {
                GameItemOperation.setAttri = GameItemSetAttribute.SetPatrolEnd;
            }
        }
        );
        AddInputFileListener("SetPatrolEnd1", (s) => { float x; if (null != GameItemOperation.select && float.TryParse(GameObject.Find("SetPatrolEnd1").GetComponent<InputField>().text, out x)) { GameItemOperation.select.itemInfo.patrolTo = new Vector2(x, GameItemOperation.select.itemInfo.patrolTo.y); } });
        AddInputFileListener("SetPatrolEnd2", (s) => { float y; if (null != GameItemOperation.select && float.TryParse(GameObject.Find("SetPatrolEnd2").GetComponent<InputField>().text, out y)) { GameItemOperation.select.itemInfo.patrolTo = new Vector2(GameItemOperation.select.itemInfo.patrolTo.x, y); } });
        AddSliderListener(
            "PatrolSpeed",
            (f) =>
            {
                GameObject.Find("PatrolSpeedText").GetComponent<Text>().text = f.ToString("f2");
                if (null != GameItemOperation.select)
                {
                    GameItemOperation.select.itemInfo.patrolCompleteTime = f;
                }
            }
        );
        AddSliderListener(
            "PatrolDelay",
            (f) =>
            {
                GameObject.Find("PatrolDelayText").GetComponentInChildren<Text>().text = f.ToString("f2");
                if (null != GameItemOperation.select)
                {
                    GameItemOperation.select.itemInfo.patrolDelay = f;
                }
            }
        );
        AddToggleListener("PatrolLoop", (b) =>
        {
            if (null != GameItemOperation.select)
            {
                GameItemOperation.select.itemInfo.patrolLoop = b;
            }
        });
        AddInputFileListener("AngleSpeed", (s) => { if (null != GameItemOperation.select) { if (s == "-") { GameItemOperation.select.itemInfo.selfRotateSpeed = 0; } else { float speed; if (float.TryParse(s, out speed)) GameItemOperation.select.itemInfo.selfRotateSpeed = speed; } } });
        AddToggleListener("FixedType", (b) =>
        {
            if (null != GameItemOperation.select)
            {
                GameItemOperation.select.itemInfo.fixedPosition = b;
            }
        });
        AddSliderListener(
            "SetLayerSlider",
            (f) =>
            {
                GameObject.Find("SetLayerSlider").GetComponentInChildren<Text>().text = f.ToString();
                if (null != GameItemOperation.select)
                {
                    GameItemOperation.select.itemInfo.sortInLayer = (int)f;
                    GameItemOperation.select.SetLayer((int)f, "UI");
                }

            }
            );
        ShowEditorHint("编辑器初始化完成");
    }
    #endregion
    public static GameItemOperation CreateItem(ChapterConfig.GameItemConfig.ItemInfo i)
    {
        string typePath = Utils.GetTypePath(i.type);
        GameObject itemPrefab = Resources.Load("prefabs/goods/" + typePath + "/" + i.itemName) as GameObject;
        string itemName = itemPrefab.name;
        itemPrefab = GameObject.Instantiate(itemPrefab);
        itemPrefab.transform.position = i.position;
        itemPrefab.transform.localScale = i.localScale;
        itemPrefab.transform.rotation = Quaternion.Euler(new Vector3(0, 0, i.angleZ));
        itemPrefab.gameObject.name = itemName;
        var iop = itemPrefab.GetComponent<GameItemOperation>();
        if (null == iop)
        {
            iop = itemPrefab.AddComponent<GameItemOperation>();
        }
        iop.itemInfo = i;
        iop.SetLayer(i.sortInLayer, i.layerName);
        if (null != i.attach)
        {
            iop.attachTarget = CreateItem(i.attach).gameObject;
            var tiop = iop.attachTarget.GetComponent<GameItemOperation>();
            if (null != tiop)
            {
                tiop.attachParent = itemPrefab;
            }
        }
        return iop;
    }
    private void CreateItemsAfterLoad(ChapterConfig.GameItemConfig config)
    {
        foreach (var i in config.items)
        {
            var iop = CreateItem(i);
            iop.DestroyNoNeedCompInEditor();
        }
    }

    #region UI

    private void UpdateChapterInfomation(ChapterConfig.BasicConfig config)
    {
        GameObject.Find("ChapterIDInputField").GetComponent<InputField>().text = config.chapterID.ToString();
        GameObject.Find("ChallengeTypeDropdown").GetComponent<Dropdown>().value = (int)config.challengeType;
        GameObject.Find("ChapterModelDropdown").GetComponent<Dropdown>().value = (int)config.chapterMode;
        GameObject.Find("ChallengeTypeDropdown").GetComponent<Dropdown>().value = (int)config.challengeType;
        GameObject.Find("TargetTypeDropdown").GetComponent<Dropdown>().value = (int)config.targetType;
        for (int i = 0; i < config.playerLimit.Length; ++i)
        {
            var g = GameObject.Find("PlayerLimit" + i);
            if (null == g)
                break;
            g.GetComponent<Dropdown>().value = (int)(config.playerLimit[i]);
        }
        for (int i = 0; i < config.playerLimitParameter.Length; ++i)
        {
            var g = GameObject.Find("PlayerLimitParameter" + i);
            if (null == g)
                break;
            g.GetComponent<InputField>().text = config.playerLimitParameter[i].ToString();
        }
        GameObject.Find("ScreenHeightSlider").GetComponent<Slider>().value = ((float)config.screenHeightScale);
        GameObject.Find("ScreenWidthSlider").GetComponent<Slider>().value = ((float)config.screenWidthScale);
        GameObject.Find("HasBondaryToggle").GetComponent<Toggle>().isOn = config.hasBoundary;

        GameObject.Find("RecordingHintToggle").GetComponent<Toggle>().isOn = false;
        saveHint = false;
        GameObject.Find("lineLimitText").GetComponent<Text>().text = "LineLimit:\n" + config.lineLimit.ToString("F2");
    }
    public static void UpdatePositionText(GameItemOperation iop)
    {
        GameObject.Find("ItemInfoText").GetComponent<Text>().text = string.Format("物品名称：[{0}]，坐标[{1}]", iop.itemInfo.itemName, (Vector2)iop.transform.position);
    }
    public static void UpdateMassInformation(float basicMass, float curMass)
    {
        GameObject.Find("MassBasicText").GetComponentInChildren<Text>().text = "基本质量 " + basicMass;
        GameObject.Find("MassCurrentText").GetComponentInChildren<Text>().text = "当前质量 " + curMass;
    }
    public static void UpdateItemInformation(GameItemOperation iop)
    {
        GameObject.Find("PatrolEnable").GetComponentInChildren<Toggle>().isOn = iop.itemInfo.patrolEnable;
        GameObject.Find("SetPatrolEnd1").GetComponentInChildren<InputField>().text = iop.itemInfo.patrolTo.x.ToString();
        GameObject.Find("SetPatrolEnd2").GetComponentInChildren<InputField>().text = iop.itemInfo.patrolTo.y.ToString();
        GameObject.Find("PatrolEndText").GetComponent<Text>().text = iop.itemInfo.patrolTo.ToString();
        GameObject.Find("PatrolSpeedSlider").GetComponent<Slider>().value = iop.itemInfo.patrolCompleteTime;
        GameObject.Find("PatrolDelaySlider").GetComponent<Slider>().value = iop.itemInfo.patrolDelay;
        GameObject.Find("PatrolLoopToggle").GetComponent<Toggle>().isOn = iop.itemInfo.patrolLoop;
        GameObject.Find("AngleSpeedText").GetComponent<InputField>().text = iop.itemInfo.selfRotateSpeed.ToString();
        GameObject.Find("FixedTypeToggle").GetComponent<Toggle>().isOn = iop.itemInfo.fixedPosition;
        GameObject.Find("SetLayerSlider").GetComponent<Slider>().value = iop.itemInfo.sortInLayer;
        GameObject.Find("SetLayerSlider").GetComponentInChildren<Text>().text = iop.itemInfo.sortInLayer.ToString();
        UpdateMassInformation(MonoSingleton<ResourcesConfig>.instance.GetBasicMass(iop.itemInfo.itemName), iop.GetCurrentMass());
    }
    [Obsolete]
    public static void ResetChapterInfomation()
    {
    }
    public static void ResetItemInformation()
    {
        GameObject.Find("ItemInfoText").GetComponent<Text>().text = string.Format("物品名称：[{0}]，坐标[{1}]", string.Empty, string.Empty);
        GameObject.Find("PatrolEnable").GetComponentInChildren<Toggle>().isOn = false;
        GameObject.Find("SetPatrolEnd1").GetComponentInChildren<InputField>().text = "0";
        GameObject.Find("SetPatrolEnd2").GetComponentInChildren<InputField>().text = "0";
        GameObject.Find("PatrolEndText").GetComponent<Text>().text = "0,0";
        GameObject.Find("PatrolSpeedSlider").GetComponent<Slider>().value = 0.5f;
        GameObject.Find("PatrolSpeedText").GetComponent<Text>().text = "0.5";
        GameObject.Find("PatrolDelaySlider").GetComponent<Slider>().value = 0.5f;
        GameObject.Find("PatrolDelayText").GetComponent<Text>().text = "0.5";
        GameObject.Find("PatrolLoopToggle").GetComponent<Toggle>().isOn = true;
        GameObject.Find("AngleSpeedText").GetComponent<InputField>().text = "0";
        GameObject.Find("FixedTypeToggle").GetComponent<Toggle>().isOn = false;
        GameObject.Find("SetLayerSlider").GetComponent<Slider>().value = GameItemManager.DEFAULT_ORDER_LAYER;
        GameObject.Find("SetLayerSlider").GetComponentInChildren<Text>().text = GameItemManager.DEFAULT_ORDER_LAYER.ToString();
    }
    #endregion
    #region Update
    float GetCeilFloat(float i, int model)
    {
        return i - (i % model);
    }
    private void Update()
    {
        float ha = Input.GetAxis("Horizontal");
        float va = Input.GetAxis("Vertical");
        if (Input.GetKeyDown(KeyCode.C))
        {
            GameHintManager.DeleteLastHint();
        }
        if (Input.GetKeyDown(KeyCode.V))
        {
            MonoSingleton<GameHintManager>.instance.ClearHint();
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ToggleExitMenuEnable();
        }
        if (Input.GetKeyDown(KeyCode.F1))
        {
            Attach();
        }
        if (Input.GetKeyDown(KeyCode.F2))
        {
            if (GameItemOperation.setAttri == GameItemSetAttribute.Alignment)
            {
                GameItemOperation.setAttri = GameItemSetAttribute.Null;
            }
            else
            {
                GameItemOperation.setAttri = GameItemSetAttribute.Alignment;
            }
        }
        if (Input.GetKeyDown(KeyCode.F4))
        {
            MonoSingleton<ResourcesConfig>.instance.SaveMass();
        }

        if (Input.GetKeyDown(KeyCode.Period))
        {
            Debug.LogError("select");
            GameItemManager.Select(true);
        }
        if (Input.GetKeyDown(KeyCode.Comma))
        {
            GameItemManager.Select(false);
        }

        if (null != GameItemOperation.select)
        {

            float wheel = Input.GetAxis("Mouse ScrollWheel");
            Vector2 mousePos = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
            if (Input.GetKey(KeyCode.J))
            {
                GameItemOperation.select.gameObject.transform.Translate((Vector3.left) * Time.deltaTime);
            }
            if (Input.GetKey(KeyCode.L))
            {
                GameItemOperation.select.gameObject.transform.Translate((Vector3.right) * Time.deltaTime);
            }
            if (Input.GetKey(KeyCode.K))
            {
                GameItemOperation.select.gameObject.transform.Translate((Vector3.down) * Time.deltaTime);
            }
            if (Input.GetKey(KeyCode.I))
            {
                GameItemOperation.select.gameObject.transform.Translate((Vector3.up) * Time.deltaTime);
            }
            if (Input.GetKeyDown(KeyCode.F12))
            {
                GameItemOperation.select.Copy();
            }
            if (Input.GetKey(KeyCode.LeftControl))
            {
                GameItemOperation.select.transform.localScale += new Vector3(1, 0, 0) * wheel;
            }
            else if (Input.GetKey(KeyCode.LeftAlt))
            {
                GameItemOperation.select.transform.localScale += new Vector3(0, 1, 0) * wheel;
            }
            else
            {
                GameItemOperation.select.transform.localScale += Vector3.one * wheel;
            }
            if (wheel != 0)
            {
                UpdateMassInformation(MonoSingleton<ResourcesConfig>.instance.GetBasicMass(GameItemOperation.select.itemInfo.itemName), GameItemOperation.select.GetCurrentMass());
            }

            GameItemOperation.select.transform.rotation = Quaternion.AngleAxis(GameItemOperation.select.transform.rotation.eulerAngles.z + va - ha, Vector3.forward);
            if (Input.GetKeyDown(KeyCode.LeftShift))
            {
                float z = GameItemOperation.select.transform.rotation.eulerAngles.z;
                z = GetCeilFloat(z, 5);
                GameItemOperation.select.transform.rotation = Quaternion.Euler(new Vector3(0, 0, z));
            }
            if (Input.GetKey(KeyCode.Equals))
            {
                MonoSingleton<ResourcesConfig>.instance.ChangeMass(GameItemOperation.select.itemInfo.itemName, 1, true);
            }
            else if (Input.GetKey(KeyCode.Minus))
            {
                MonoSingleton<ResourcesConfig>.instance.ChangeMass(GameItemOperation.select.itemInfo.itemName, -1, true);
            }
            if (Input.GetKeyDown(KeyCode.Equals) && Input.GetKeyDown(KeyCode.Minus))
            {
                MonoSingleton<ResourcesConfig>.instance.ChangeMass(GameItemOperation.select.itemInfo.itemName, 1, false);
            }
            if (Input.GetMouseButtonDown(0))
            {
                Vector2 pos = mousePos;
                if (Input.GetKey(KeyCode.LeftControl))
                {
                    pos.x = GameItemOperation.select.transform.position.x;
                }
                if (Input.GetKey(KeyCode.LeftShift))
                {
                    pos.y = GameItemOperation.select.transform.position.y;
                }
                switch (GameItemOperation.setAttri)
                {

                    case GameItemSetAttribute.SetPatrolEnd:
                        GameItemOperation.select.itemInfo.patrolTo = pos;
                        GameObject.Find("PatrolEndText").GetComponent<Text>().text = pos.ToString();
                        GameItemOperation.setAttri = GameItemSetAttribute.Null;
                        break;
                }


            }
        }

    }
    #endregion

    #region Editor

    private static List<string> editorHintText = new List<string>();
    public static void ShowEditorHint(string info)
    {
        const float duration = 1f;
        const float fadeInOut = 0.5f;

        if (GameObject.Find("EditorHint") == null)
        {
            return;
        }

        Text txt = GameObject.Find("EditorHint").GetComponent<Text>();
        txt.DOKill();
        if (editorHintText.Count >= 5)
        {
            editorHintText.RemoveAt(0);
        }
        editorHintText.Add(info);
        string hints = string.Empty;
        foreach (var item in editorHintText)
        {
            hints = hints + item + "\n";
        }
        txt.text = hints.TrimEnd('\n');
        txt.DOFade(1, fadeInOut).OnComplete(() =>
        {
            txt.DOFade(0, fadeInOut).SetDelay(duration).OnComplete(() =>
            {
                txt.text = string.Empty;
                editorHintText = new List<string>();
            });
        });
    }
    const int PLAYER_LIMIT_COUNT = 2;
    GameObject patrolEndPoint;
    public void ToggleExitMenuEnable()
    {
        if (null == GameObject.Find("ExitApplication"))
        {
            return;
        }
        GameObject window = GameObject.Find("ExitApplication").transform.Find("Window").gameObject;
        window.SetActive(!window.activeSelf);
    }

    public void QuitApplication() { Application.Quit(); }
    #endregion

    protected override void Init()
    {
    }

    protected override void DisInit()
    {
    }
}
