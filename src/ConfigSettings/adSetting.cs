/*
 * Serializable ad timing and level thresholds, set in the Inspector on Configs and replaced by the
 * JSON copy that Configs loads from PlayerPrefs when one exists.
 */
using System;
using UnityEngine;

namespace ConfigSettings
{
    [Serializable]
    public class AdSetting
    {
        [Header("CD")]
        [Tooltip("Interstitial显示间隔")]
        [SerializeField]
        public int InterstitialShowTimeLimit = 25;

        [Tooltip("加载Reward后多少秒不能看插屏")]
        [SerializeField]
        public int ShowInterAfterReward = 30;

        [Tooltip("加载失败时重新等待多少秒重新加载")]
        [SerializeField]
        public float ReloadTimeWhenLoadFail = 30f;

        [Tooltip("加载广告最小间隔时间")]
        [SerializeField]
        public int MinLoadTimeDelay = 3;

        /// <summary>
        /// Per the tooltips, this value counts levels from 0 while ShowBannerAfterLevel counts from
        /// 1, so the same number means different levels.
        /// </summary>
        [SerializeField]
        [Tooltip("到达多少关时(以0为第一关),开始显示native广告")]
        public int ShowNativeAfterLevel = 10;

        [SerializeField]
        [Tooltip("到达多少关时(以1为第一关),开始显示Banner广告")]
        public int ShowBannerAfterLevel = 5;

        /// <summary>
        /// Has no initialiser, so it starts at 0 unless the Inspector or loaded data sets it.
        /// </summary>
        [Tooltip("在10-20关 失败 多少次后显示插屏广告")]
        [SerializeField]
        public int Fail_ShowInter_Stage_10_20;
        [Tooltip("在10-20关 胜利 多少次后显示插屏广告")]
        [SerializeField]
        public int Victory_ShowInter_Stage_10_20 = 5;
        [Tooltip("在20+ 关 胜利 多少次后显示插屏广告")]
        [SerializeField]
        public int Victory_ShowInter_Stage_20_Infinity = 3;
        [Tooltip("在20+ 关 失败 多少次后显示插屏广告")]
        [SerializeField]
        public int Fail_ShowInter_Stage_20_Infinity = 3;

        public AdSetting()
        {

        }

        /// <summary>
        /// Empty; Configs.InitInstance calls it together with the other settings' Init.
        /// </summary>
        public void Init()
        {
            
        }
    }

}
