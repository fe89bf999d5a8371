/*
 * Gives each view type T one instance at a time, backed by a named mutex, and loads its UI prefab
 * when the view opens. The instance getter or Awake claims the mutex and records the instance.
 * OpenView instantiates the prefab named after the view under the view's object, registers its
 * canvas with LayerManager, then runs InitView and the open callback. CloseView reverses this, and
 * OnDestroy releases the instance and mutex so a later access can build the view again.
 */
using System;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
namespace com.puzzle.minigame.framework.view
{
    using com.puzzle.minigame.framework.models;
    using com.puzzle.minigame.tools;
    public abstract class BaseView<T> : IBaseView where T : BaseView<T>
    {
        /// <summary>
        /// Only one open callback is kept; OnOpenView replaces it and CloseView clears it.
        /// </summary>
        private Action _onOpenView;

        #region Singleton

        private static T m_Instance;
        /// <summary>
        /// Set by IsSingle and used as the object name, the prefab name under prefabs/views and the
        /// name looked up to parent the prefab.
        /// </summary>
        private static string S_name = null;

        public static T instance
        {
            get
            {
                if (m_Instance == null && IsSingle())
                {
                    // Adding T here runs its Awake at once. The mutex just made by IsSingle
                    // already exists at that point, so Awake leaves the instance for this getter
                    // to set.
                    m_Instance = new GameObject(S_name, new Type[] { typeof(T) }).GetComponent<T>();

                    if (GameObject.Find("ViewRoot") == null)
                    {
                        GameObject root = new GameObject();
                        root.name = "ViewRoot";
                    }
                    m_Instance.transform.SetParent(GameObject.Find("ViewRoot").transform);

                    m_Instance.OnCreateInstance();
                }
                return m_Instance;
            }
        }

        private static System.Threading.Mutex mutex;

        private static bool IsSingle()
        {
            bool _isSingle;
            string name = typeof(T).ToString();
            // Drops the first 26 characters of the full type name; a shorter name throws.
            S_name = name.Substring(26);
            // A named mutex can be seen by other processes; if another already owns it, no
            // instance is made and this handle is closed. The owning handle is kept until destroy.
            Mutex _mutex = new Mutex(false, S_name, out _isSingle);
            if (_isSingle) mutex = _mutex; else _mutex.Dispose();
            return _isSingle;
        }

        private void Awake()
        {
            if (m_Instance == null)
            {
                if (IsSingle())
                {
                    m_Instance = this as T;
                    m_Instance.OnCreateInstance();
                }
            }
            else
            {
                // This removes only the duplicate component, not its GameObject.
                Destroy(this);
            }
        }

        public abstract void OnDestroyInstance();

        public virtual void OnCreateInstance() { }

        #endregion


        #region Open&Close
        public void OnOpenView(Action action)
        {
            _onOpenView = action;
        }

        /// <summary>
        /// 各个Base View代码自己实现加载自己需要的参数初始化资料
        /// </summary>
        protected abstract void InitView();

        public override void OpenView()
        {
            if (isOpenView)
            {
                return;
            }

            InitPrefab();
            InitView();
            if (_onOpenView != null)
            {
                _onOpenView.Invoke();
            }
        }

        public override void CloseView()
        {
            // The canvas is read before RemovePrefab destroys ViewRoot.
            Canvas canvas = this.ViewRoot.GetComponentInChildren<Canvas>();
            Model<LayerManager>.Instance.GameViewOnClose(canvas);
            RemovePrefab();
            base.CancelInvoke();
            base.StopAllCoroutines();
            Utils.ClearAllDelegates(ref _onOpenView);
        }

        public bool isOpenView
        {
            get
            {
                // After RemovePrefab, ViewRoot still references the destroyed object, which Unity
                // compares equal to null, so the view reads as closed and can open again.
                return null != ViewRoot;
            }
        }

        ResourceRequest _prefabRequest;

        private void InitPrefab()
        {
            string resName = "prefabs/views/" + S_name;
            _prefabRequest = Resources.LoadAsync(resName, typeof(GameObject));
            // Reading asset straight after LoadAsync waits for the load to finish, so this acts as
            // a synchronous load.
            ViewRoot = Instantiate(_prefabRequest.asset) as GameObject;
            if (ViewRoot != null)
            {
                ViewRoot.name = this.name + "_ui";

                // Finds the view object by S_name, which matches when the instance getter created
                // it.
                ViewRoot.gameObject.transform.SetParent(GameObject.Find(S_name).transform);

                Canvas canvas = ViewRoot.GetComponentInChildren<Canvas>();
                Model<LayerManager>.Instance.GameViewOnCreate(canvas);
            }
        }

        private void RemovePrefab()
        {
            /*
                这里之所以采用立即销毁的原因为，在SetActive函数执行的时候
                游戏当中的银行图片对象的OnEnable函数采用了AddressableManager的加载当前图片使用描述对象的字段引用，抛出了错误
                因为在演出当中我们GameObject会采用反复激活销毁的操作
                而Addressable加载解压的图片有大概1-3秒的。
                我们如果是用DestroyObject就会出现游戏OnEnable函数加载到中间途中GameObject就会出现被销毁之后去
                加载依赖数据
            */
            GameObject.DestroyImmediate(ViewRoot);
            _prefabRequest = null;
            // The request was cleared first, so it no longer holds the prefab when unused assets
            // are freed.
            Resources.UnloadUnusedAssets();
        }
        #endregion

        #region Base Life

        private void OnDestroy()
        {
            // Only the live view clears the instance; a destroyed duplicate leaves it.
            if (m_Instance == this)
            {
                OnDestroyInstance();
                // Clearing the instance and closing the mutex lets the next access build the view again.
                m_Instance = null;
                mutex.Dispose();
            }
        }

        private void OnApplicationQuit()
        {
        }

        #endregion

        public static void PopView(Canvas canvas)
        {
            Model<LayerManager>.Instance.SetLayer(canvas, LayerGroup.UILayer, true);
        }

        public void PopView()
        {
            // Looks for the canvas among this object's children, which include ViewRoot once
            // InitPrefab has parented it.
            Canvas canvas = this.GetComponentInChildren<Canvas>();
            BaseView<T>.PopView(canvas);
        }
    }
}
