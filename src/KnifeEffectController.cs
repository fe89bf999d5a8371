/*
 * Shows a knife-light prefab that follows the pointer while the left mouse button is held during
 * cutting, and clears its trail when the button is released. The instance property creates a host
 * object named KnifeLight on first use. Awake and OnDestroy keep the static reference pointing at
 * the live component. Update does nothing until UpdateKnife has created a knife.
 */
using com.puzzle.minigame.framework.models;
using com.puzzle.minigame.framework.view;
using com.puzzle.minigame.model;
using com.puzzle.minigame.views;
using GameItem;
using UnityEngine;

public class KnifeEffectController : MonoBehaviour
{
    private static KnifeEffectController _instance;

    public static KnifeEffectController instance
    {
        get
        {
            // Lazy creation: AddComponent runs Awake, which also stores the new component in
            // _instance.
            if (null == _instance)
            {
                GameObject go = new GameObject("KnifeLight");
                _instance = go.AddComponent<KnifeEffectController>();
            }

            return _instance;
        }
        set { _instance = value; }
    }

    GameObject _pointer;
    Vector2D _pos;
    TrailRenderer _currentTrail;
    bool startKnife;
    //层级z轴偏移
    float sortLayerZ = -5;


    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    public void UpdateKnife()
    {
        GameObject knife;
        if (Model<MyUserData>.Instance.KnifeLight != null)
        {
            knife = KnifeLightData.LoadPrefab(Model<MyUserData>.Instance.KnifeLight);
        }
        else
        {
            knife = KnifeLightData.LoadDefault();
        }

        if (null != knife)
        {
            knife = GameObject.Instantiate(knife, transform);

            // The check against gameObject keeps the controller's own object from being destroyed.
            // DestroyImmediate removes the old knife at once rather than at the end of the frame.
            if (null != _pointer && _pointer != gameObject)
            {
                DestroyImmediate(_pointer);
            }

            _pointer = knife;

            // Places the knife at z offset sortLayerZ (-5). Update keeps this same z whenever it
            // moves the knife to the pointer.
            knife.transform.localPosition = new Vector3(0, 0, sortLayerZ);
            knife.transform.localScale = Vector2.one;
            // The knife prefab is expected to hold a TrailRenderer on its first child.
            // OnKnifeEffectEnd clears that trail.
            _currentTrail = knife.transform.GetChild(0).GetComponent<TrailRenderer>();
            ParticleSystem particle = knife.GetComponent<ParticleSystem>();
            if (null != particle)
            {
                particle.scalingMode = ParticleSystemScalingMode.Shape;
            }
        }
    }


    // Update is called once per frame
    void Update()
    {
        if (null == _pointer)
        {
            return;
        }

        // This branch runs on every frame the left button is held. The knife moves and shows only
        // while the slicer controller is enabled and the cutting view is open.
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButton(0))
        {
            if (Slicer2DController.instance != null && Slicer2DController.instance.enabled &&
                CuttingGame.instance.isOpenView)
            {
                startKnife = true;
                _pos = new Vector2D(Camera.main.ScreenToWorldPoint(Input.mousePosition));
                _pointer.transform.position = new Vector3((float)_pos.x, (float)_pos.y, sortLayerZ);

                _pointer.SetActive(true);
            }
        }
        else
        {
            _pointer.SetActive(false);
            OnKnifeEffectEnd();
        }
    }


    /// <summary>
    /// 当使用刀光功能时，当按下刀光后，刀光跟随鼠标，并且拖尾随着鼠标移动
    /// 但是这样会有一个BUG————：当鼠标运动速度太快时会导致原来的拖尾尚未完成时
    /// 鼠标已经拖尾了下个拖尾，导致原来的路径还未完成，新的路径就已经开始进行拖尾
    /// 就像这样：[][] - [][][][]  - []， - - 就是 路径， []就是拖尾痕迹，本应该都是
    /// 拖尾一段路程，然后断开，接着下一段新的路径，也是使用拖尾，但是实际的结果是：
    /// 当原先的路径还没拖尾完成，新的路径就已经开始拖尾了，就如上面
    /// </summary>
    void OnKnifeEffectEnd()
    {
        // startKnife makes the trail clear happen once per press and release, not on every idle
        // frame.
        if(!startKnife)
            return;
        startKnife = false;
        _currentTrail.Clear();
    }
}
