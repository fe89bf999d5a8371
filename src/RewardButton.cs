/*
 * Shows a button that plays a rewarded ad and runs callBackReward once the reward is granted.
 * While no reward ad is ready, the button greys out and its tweens and particles stop. Every
 * instance adds itself to a static list in Awake and removes itself in OnDestroy, so WakeUp can
 * re-enable them all when AdTools reports a ready reward video. Visibility is otherwise rechecked
 * in Start, on each click and about once per delay in Update.
 */
using System;
using System.Collections.Generic;
using com.puzzle.minigame.bases;
using com.puzzle.minigame.manager;
using UnityEngine;
using UnityEngine.UI;

public class RewardButton : MonoBehaviour
{
    /// <summary>
    /// When set, the button stays disabled after one reward has been granted to this instance, as
    /// tracked by isRewardWatched.
    /// </summary>
    [SerializeField] private bool onlyOnce;
    [SerializeField] private Button _button;
    /// <summary>
    /// Grey copy created in Start; it is put on the child images while the button is disabled and
    /// destroyed with the button.
    /// </summary>
    private Material material;

    public Action callBackReward;

    //是否已看完奖励视频
    private bool isRewardWatched = false;

    #region static reward buttons in scene

    /// <summary>
    /// Shared by all instances and created by the first Awake, so WakeUp can reach every button
    /// currently in the scene.
    /// </summary>
    private static List<RewardButton> buttonsInScene; //管理场景中存在的按钮

    /// <summary>
    /// timer accumulates per-frame time; lastInvokeTime holds the timer value at the last recheck,
    /// and delay is the gap required between rechecks.
    /// </summary>
    private float timer;
    private float lastInvokeTime;
    private float delay = 1.0f;
    #endregion
    public Button button
    {
        get
        {
            return _button;
        }
    }

    /// <summary>
    /// Runs on the main thread when a reward video reports ready. It skips entries whose objects
    /// Unity has destroyed and enables the rest directly, without going through CheckVisible.
    /// </summary>
    public static void WakeUp()
    {
        if (null == buttonsInScene) { return; }
        foreach(RewardButton o in buttonsInScene)
        {
            if (null == o) { continue; }
            o.ToggleButtonVisible(true);
        }
    }

    #region unityEngine 生命周期函数

    private void Awake()
    {
        //挂载进 静态列表
        if (null == buttonsInScene) { buttonsInScene = new List<RewardButton>(); }

        // Falls back to a Button on the same GameObject. If there is still none, no click listener
        // is added, but the instance is still registered.
        if (null == _button) { _button = GetComponent<Button>(); }

        //响应播放按钮事件
        if (null != _button) { _button.onClick.AddListener(OnClickRewardButton); }

        buttonsInScene.Add(this);
    }

    private void Start()
    {
        // Each button gets its own copy of the pooled Gray material, which is why OnDestroy
        // destroys it.
        material = new Material(MonoSingleton<PoolManager>.instance.LoadMaterial("Gray"));
        CheckVisible();
        timer = 0;
    }

    private void OnDestroy()
    {
        StopAllCoroutines();
        CancelInvoke();
        // The grey material copy made in Start goes with the button.
        Destroy(material);

        buttonsInScene.Remove(this);
    }
    #endregion

    #region event listeners
    /// <summary>
    /// Stops reacting to clicks. Disabling the component also stops Update's periodic visibility
    /// checks.
    /// </summary>
    public void DisableReward()
    {
        _button.onClick.RemoveListener(OnClickRewardButton);
        enabled = false;
    }

    //若可能,激活 广告,并设 按钮为可见性
    public void OnClickRewardButton()
    {
        // Refreshing first disables the button if the reward pool has emptied since the last
        // check.
        CheckVisible();

        if (null == callBackReward)
        {
            return;
        }

        if (onlyOnce && isRewardWatched)
        {
            return;
        }

        // The lambda runs only when AdTools receives the REWARDED message, not when the ad starts.
        // If no reward video could be started, the button is disabled until a later check finds
        // one ready.
        if (!MonoSingleton<AdTools>.instance.ShowRewardAd(() => { 
            callBackReward(); 
            ToggleButtonVisible(false);
            isRewardWatched = true;
        }))
        {
            ToggleButtonVisible(false); 
        }
    }
    #endregion

    #region private methods
    //根据 广告可用性, 激活按钮
    private void CheckVisible()
    {
        // Ready means AdTools' reward-video pool holds at least one unit.
        bool isEnable = AdTools.instance.IsRewardReady();

        if (onlyOnce && isRewardWatched)
        {
            isEnable = false;
        }

        ToggleButtonVisible(isEnable);
    }

    private void Update()
    {
        // Example: with delay 1.0 and lastInvokeTime 0, the recheck runs on the first frame where
        // timer exceeds 1.0, and lastInvokeTime then moves to that timer value.
        timer += Time.fixedDeltaTime;

        if (timer > lastInvokeTime + delay)
        {
            lastInvokeTime = timer;
            CheckVisible();
        }
    }

    // 激活或禁用菜单
    private void ToggleButtonVisible(bool enable)
    {
        // In editor mode the button and its visuals are left as authored.
        if (ConfigSettings.Configs.EDITOR_MODEL) { return; }

        if (null != _button && null != _button.gameObject)
        {
            button.enabled = enable;

            var imgs = button.GetComponentsInChildren<Image>();
            foreach(Image o in imgs)
            {
                // A null material makes the Image fall back to its default material.
                o.material = enable ? null : material;
            }

            UITweenBase[] UITweenBases = GetComponentsInChildren<UITweenBase>();
            foreach(UITweenBase o in UITweenBases)
            {
                if (null != o)
                {
                    o.enabled = enable;
                    if (!enable) { o.ResetPlayState(); }
                }
            }

            var particleSys = GetComponentInChildren<ParticleSystem>();
            if (null != particleSys)
            {
                if (enable) { particleSys.Play(); }
                else particleSys.Stop();
            }
        }
    }
    #endregion
}
