using System.Collections;
using System.Collections.Generic;

namespace com.puzzle.minigame.tools
{
    /// <summary>
    /// 数据加载器接口，CSVTools 通过它统一驱动所有加载器
    /// </summary>
    public interface ILoad
    {
        /// <summary>
        /// Loaders that must be ready before this one starts reading.
        /// </summary>
        List<ILoad> LoadUntilReady { get; set; }

        /// <summary>
        /// 加载数据 (run as a coroutine); IsReady turns true when it ends, whether or not a file was
        /// read.
        /// </summary>
        IEnumerator LoadData();

        bool IsReady { get; }

        /// <summary>
        /// 保存数据到存档文件
        /// </summary>
        void WriteFile();
    }
}
