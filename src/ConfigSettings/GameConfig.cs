/*
 * Serializable gameplay tuning kept on Configs and saved with it as JSON; Init has an empty body.
 */
using System;
using UnityEngine;

namespace ConfigSettings
{
    [Serializable]
    public class GameConfig
    {
        [Tooltip("当玩家超过多少秒无操作后跳出提示灯泡")]
        [SerializeField]
        public int AutoHintDelay = 20;

        [Tooltip("提示线在多少关前不显示广告（以1为第一关）")]
        [SerializeField]
        public int FreeHintLevel = 5;

        public void Init()
        {

        }

    }
}
