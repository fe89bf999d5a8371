// Stand-in for the ad SDK's AdController: loads the units of the ads configuration and "plays" an ad at once, reporting its events.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdController : MonoBehaviour
{
    public class AdMessage
    {
        public AdAction action;
        public AdUnit adUnit;

        public AdMessage(AdAction action, AdUnit adUnit)
        {
            this.action = action;
            this.adUnit = adUnit;
        }
    }

    public class MessageCallBackEventArgs : EventArgs
    {
        public AdMessage message;

        public MessageCallBackEventArgs(AdMessage message)
        {
            this.message = message;
        }
    }

    /// <summary>
    /// The SDK's events: READY after a load, then OPENED, REWARDED (reward videos) and CLOSED for a show,
    /// ERROR for a show of an ad that is not loaded. Raised on the frame after the call, as an SDK calls back later.
    /// </summary>
    public event EventHandler<MessageCallBackEventArgs> OnAdMessageEvent;

    private bool m_Ready;
    private readonly HashSet<AdUnit> m_Loaded = new HashSet<AdUnit>();
    private readonly HashSet<string> m_Banners = new HashSet<string>();
    private readonly List<AdMessage> m_Pending = new List<AdMessage>();

    private void Awake()
    {
        m_Ready = true;
    }

    private void Update()
    {
        if (m_Pending.Count == 0)
        {
            return;
        }
        var messages = new List<AdMessage>(m_Pending);
        m_Pending.Clear();
        foreach (var message in messages)
        {
            if (OnAdMessageEvent != null)
            {
                OnAdMessageEvent(this, new MessageCallBackEventArgs(message));
            }
        }
    }

    public bool IsAdControllerReady()
    {
        return m_Ready;
    }

    public bool IsInitSuccessfull()
    {
        return m_Ready;
    }

    #region Load

    public void LoadInterstitial()
    {
        LoadAll(AdType.INTERSTITIAL);
    }

    public void LoadInterstitial(string adName)
    {
        Load(AdType.INTERSTITIAL, adName);
    }

    public void LoadRewardedVideo()
    {
        LoadAll(AdType.REWARDVIDEO);
    }

    public void LoadRewardedVideo(string adName)
    {
        Load(AdType.REWARDVIDEO, adName);
    }

    public bool IsInterstitialReady(string adName)
    {
        return IsLoaded(AdType.INTERSTITIAL, adName);
    }

    public bool IsRewardedVideoReady(string adName)
    {
        return IsLoaded(AdType.REWARDVIDEO, adName);
    }

    private void LoadAll(AdType type)
    {
        foreach (var unit in Units(type))
        {
            LoadUnit(unit);
        }
    }

    private void Load(AdType type, string adName)
    {
        AdUnit unit = FindUnit(type, adName);
        if (unit == null)
        {
            Debug.Log("[Ads] no " + type + " unit named " + adName + " in the ads configuration");
            return;
        }
        LoadUnit(unit);
    }

    /// <summary>
    /// Loading succeeds at once; an ad already loaded is not loaded (nor reported) again.
    /// </summary>
    private void LoadUnit(AdUnit unit)
    {
        if (m_Loaded.Add(unit))
        {
            m_Pending.Add(new AdMessage(AdAction.READY, unit));
        }
    }

    private bool IsLoaded(AdType type, string adName)
    {
        AdUnit unit = FindUnit(type, adName);
        return unit != null && m_Loaded.Contains(unit);
    }

    #endregion

    #region Show

    public void ShowBanner(string adName)
    {
        if (m_Banners.Add(adName))
        {
            Debug.Log("[Ads] show BANNER " + adName);
        }
    }

    public void RemoveBanner(string adName)
    {
        if (m_Banners.Remove(adName))
        {
            Debug.Log("[Ads] remove BANNER " + adName);
        }
    }

    public void ShowInterstitial(string adName)
    {
        Show(AdType.INTERSTITIAL, adName);
    }

    public void ShowRewardedVideo(string adName)
    {
        Show(AdType.REWARDVIDEO, adName);
    }

    /// <summary>
    /// Plays a loaded ad at once: it is used up (must be loaded again) and reports OPENED,
    /// REWARDED for a reward video, then CLOSED.
    /// </summary>
    private void Show(AdType type, string adName)
    {
        AdUnit unit = FindUnit(type, adName);
        if (unit == null)
        {
            Debug.Log("[Ads] no " + type + " unit named " + adName + " in the ads configuration");
            return;
        }
        if (!m_Loaded.Remove(unit))
        {
            Debug.Log("[Ads] " + type + " " + adName + " is not loaded");
            m_Pending.Add(new AdMessage(AdAction.ERROR, unit));
            return;
        }
        Debug.Log("[Ads] show " + type + " " + adName);
        m_Pending.Add(new AdMessage(AdAction.OPENED, unit));
        if (type == AdType.REWARDVIDEO)
        {
            m_Pending.Add(new AdMessage(AdAction.REWARDED, unit));
        }
        m_Pending.Add(new AdMessage(AdAction.CLOSED, unit));
    }

    #endregion

    #region Configuration

    private static IEnumerable<AdUnit> Units(AdType type)
    {
        var config = com.privacy.sdk.Configs.adConfig;
        if (config == null || config.ads == null)
        {
            yield break;
        }
        foreach (var network in config.ads)
        {
            if (network == null || network.units == null)
            {
                continue;
            }
            foreach (var unit in network.units)
            {
                if (unit != null && unit.AdType == type)
                {
                    yield return unit;
                }
            }
        }
    }

    private static AdUnit FindUnit(AdType type, string adName)
    {
        foreach (var unit in Units(type))
        {
            if (unit.name == adName)
            {
                return unit;
            }
        }
        return null;
    }

    #endregion
}
