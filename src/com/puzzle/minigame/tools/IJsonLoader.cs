using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace com.puzzle.minigame.tools
{
    /// <summary>
    /// Json数据加载器基类
    /// 读取顺序: 存档文件(localFilePath) -> 初始数据文件(originFilePath) -> OnLoadFail 默认值
    /// A source counts as read only when its text is not empty and JsonData2Object accepts it
    /// without throwing; a broken save therefore falls back to the shipped file.
    /// </summary>
    public abstract class IJsonLoader : ILoad
    {
        /// <summary>
        /// 初始数据文件地址 (under StreamingAssets); empty when nothing is shipped.
        /// </summary>
        protected abstract string originFilePath { get; }

        /// <summary>
        /// 存档数据文件地址 (under persistentDataPath)
        /// </summary>
        protected abstract string localFilePath { get; }

        /// <summary>
        /// 将json文本数据转换为对象
        /// </summary>
        protected abstract void JsonData2Object(string json);

        /// <summary>
        /// 将对象转换为json文本; empty text means there is nothing to save.
        /// </summary>
        protected abstract string Object2JsonData();

        /// <summary>
        /// 数据文件不存在或者读取异常时调用. Loaders with defaults override it; the base only
        /// reports that nothing was loaded.
        /// </summary>
        protected virtual void OnLoadFail()
        {
            Debug.Log("[" + GetType().Name + "] no readable data at " + localFilePath
                             + (string.IsNullOrEmpty(originFilePath) ? string.Empty : " or " + originFilePath));
        }

        public List<ILoad> LoadUntilReady { get; set; }

        public bool IsReady { get; private set; }

        public IEnumerator LoadData()
        {
            IsReady = false;

            // 等待依赖的加载器完成
            if (LoadUntilReady != null && LoadUntilReady.Count > 0)
            {
                yield return new WaitUntil(DependenciesReady);
            }

            string localText = File.Exists(localFilePath) ? File.ReadAllText(localFilePath) : null;
            bool loaded = TryConvert(localText, localFilePath);

            if (!loaded && !string.IsNullOrEmpty(originFilePath))
            {
                // StreamingAssets may sit inside the package (Android), so the shipped file is read
                // through WWW rather than System.IO.
                string originText = null;
                using (WWW www = new WWW(Utils.GetUrl(originFilePath)))
                {
                    yield return www;
                    if (string.IsNullOrEmpty(www.error))
                    {
                        originText = www.text;
                    }
                }
                loaded = TryConvert(originText, originFilePath);
            }

            if (!loaded)
            {
                OnLoadFail();
            }

            IsReady = true;
        }

        public void WriteFile()
        {
            string json = Object2JsonData();
            // Read-only configs return empty text and are never written.
            if (string.IsNullOrEmpty(json))
            {
                return;
            }
            File.WriteAllText(localFilePath, json);
        }

        private bool DependenciesReady()
        {
            foreach (var loader in LoadUntilReady)
            {
                if (loader != null && !loader.IsReady)
                {
                    return false;
                }
            }
            return true;
        }

        private bool TryConvert(string json, string from)
        {
            if (string.IsNullOrWhiteSpace(json))
            {
                return false;
            }
            try
            {
                JsonData2Object(json);
                return true;
            }
            catch (Exception e)
            {
                Debug.LogError("[" + GetType().Name + "] bad data in " + from + ": " + e.Message);
                return false;
            }
        }
    }
}
