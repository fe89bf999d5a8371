/*
 * Groups a proxy UnitySlot with lists of CombineInstance entries and of UnitySlots.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
    public struct CombineMeshInfo
    {
        public UnitySlot proxySlot;
        public List<CombineInstance> combines;
        public List<UnitySlot> slots;
    }
}
