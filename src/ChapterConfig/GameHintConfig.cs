/*
 * A chapter's guide lines, each an ordered set of points with a time value.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ChapterConfig
{
    /// <summary>
    /// 线条引导提示配置
    /// </summary>
    public class GameHintConfig : IConfig
    {
        public class line
        {
            public float timeLine;
            public Vector2[] points;
        }

        public List<line> lines;
    }
}
