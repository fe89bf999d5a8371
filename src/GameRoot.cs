using System.Collections;
using UnityEngine;
using ChapterConfig;
using com.puzzle.minigame.bases;
using com.puzzle.minigame.tools;
using com.puzzle.minigame.manager;
using com.puzzle.minigame.model;
using com.puzzle.minigame.framework.models;

/// <summary>
/// The game's root (the editor's is EditorRoot): it sets up configs, managers and data as EditorRoot
/// does, but in game mode, starts screen adaptation, ads and purchases, and opens the main menu once
/// the data is loaded.
/// </summary>
public class GameRoot : MonoBehaviour
{
    static GameRoot SingleRoot;

    void Awake()
    {
        if (null == SingleRoot)
        {
            SingleRoot = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
            return;
        }
        ConfigSettings.Configs.InitConfig();
        DontDestroyOnLoad(GameObject.Find("ViewRoot"));
        Adaptation.StartApaptation();
        StartCoroutine(MonoSingleton<ChapterDataTools>.instance.Load());
        InitGame();
        StartCoroutine(MonoSingleton<CSVTools>.instance.LoadData());
        MonoSingleton<AdTools>.instance.InitTools();
        MonoSingleton<Purchase>.instance.InitPurchase();
        StartCoroutine(EnterMainView());
    }

    private void InitGame()
    {
        if (null != MonoSingleton<GameHintManager>.instance && null != MonoSingleton<LevelEditorManager>.instance && null != MonoSingleton<ResourcesConfig>.instance)
        {

        }
        MonoSingleton<AudioManager>.instance.InitAudio();
        MonoSingleton<PoolManager>.instance.PoolInit();
        CSharpSingletion<EventManager>.Instance.InitEventCenter();
        Model<LayerManager>.Instance.Init();
    }

    private IEnumerator EnterMainView()
    {
        yield return new WaitUntil(() => CSVTools.isReady);
        // The VIP state follows the store's subscription.
        bool vip;
        if (VIP.SyncVip(out vip))
        {
            Model<MyUserData>.Instance.ChangeVipState(vip);
        }
        LoadingView.DestroyLoadingView();
        CSharpSingletion<EventManager>.Instance.TriggerMiniGameEvent("MainView");
    }
}
