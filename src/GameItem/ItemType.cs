/*
 * Lists the kinds of game item as a plain enum.
 */
using UnityEngine;

namespace GameItem
{
    public enum ItemType
    {
        Dress,                   //裙子
        Character,               //角色
        KnifeLight,              //刀光
    }
}
