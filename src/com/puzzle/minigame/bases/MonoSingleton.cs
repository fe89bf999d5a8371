using UnityEngine;

namespace com.puzzle.minigame.bases
{
    /// <summary>
    /// 组件单例基类
    /// The first read of instance finds the live component of type T, or makes a GameObject named
    /// after T that carries one, keeps it across scene loads and runs Init() on it. Init runs from
    /// here and not from a base Awake, because some subclasses declare their own Awake.
    /// </summary>
    public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        private static T m_Instance;

        public static T instance
        {
            get
            {
                // A destroyed component compares equal to null, so a new one is found or made.
                if (m_Instance == null)
                {
                    T target = FindObjectOfType<T>();
                    if (target == null)
                    {
                        GameObject go = new GameObject(typeof(T).Name);
                        target = go.AddComponent<T>();
                    }
                    m_Instance = target;
                    // Only a root object can outlive a scene load; a singleton placed under
                    // another object lives and dies with its parent.
                    if (target.transform.parent == null)
                    {
                        DontDestroyOnLoad(target.gameObject);
                    }
                    target.Init();
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// 初始化，在单例第一次被获取时调用
        /// </summary>
        protected abstract void Init();

        /// <summary>
        /// 释放，在单例组件销毁时调用
        /// </summary>
        protected abstract void DisInit();

        /// <summary>
        /// Only the live singleton releases; subclasses that declare their own OnDestroy hide this
        /// one and release their resources there.
        /// </summary>
        private void OnDestroy()
        {
            if (ReferenceEquals(m_Instance, this))
            {
                m_Instance = null;
                DisInit();
            }
        }
    }
}
