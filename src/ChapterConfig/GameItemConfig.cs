/*
 * Describes the items placed in a chapter, one record per item slot, as saved and loaded by the
 * item config loader. An item may carry another item attached to it, forming a chain.
 */
using System;
using UnityEngine;
namespace ChapterConfig
{
    /// <summary>
    /// 游戏物体配置
    /// </summary>
    public class GameItemConfig : IConfig
    {
        public enum ItemType { Environment, JointParent, Item, Player ,Enemy, Decorate}
        public class ItemInfo : ICloneable
        {
            public string itemName;
            public ItemType type;
            public string layerName;
            /// <summary>
            /// This default applies only to items built in code; a loaded item takes the parsed
            /// value, or 0 when the cell is missing.
            /// </summary>
            public int sortInLayer = -5;
            public Vector2 position;
            public float angleZ;
            public Vector2 localScale;
            public bool patrolEnable;
            public Vector2 patrolTo;                   //巡逻的目标点
            public float patrolCompleteTime = 0.5f;    //巡逻总时间
            public float patrolDelay = 0.5f;           //每个巡逻点的停留时间
            public bool patrolLoop = true;             //循环模式为反复巡逻
            public float selfRotateSpeed;                                                                //自转速度
            public bool fixedPosition;                                                                  //是否固定位置
            /// <summary>
            /// The next item in a chain, stored after ';' in the file; null ends the chain.
            /// </summary>
            public ItemInfo attach;
            /// <summary>
            /// MemberwiseClone makes a shallow copy: the Vector2 fields are copied, but the clone
            /// shares the same attached item.
            /// </summary>
            public object Clone()
            {
                return MemberwiseClone();
            }
        }
        public ItemInfo[] items;
    }
}
