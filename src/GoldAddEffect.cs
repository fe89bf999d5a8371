/*
 * Plays a coin reward animation. ShowEffect spawns nine coin images near `from`, parented under
 * the given Text. Each coin grows in, flies to `to`, shrinks away and is destroyed, and then the
 * Text tweens its digits from the old value to the new one. Missing references are filled in by
 * InitDefault once PoolManager is ready.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using com.puzzle.minigame.manager;
using com.puzzle.minigame.bases;
using System.Globalization;
using com.puzzle.minigame.framework.models;

public class GoldAddEffect : MonoBehaviour
{

    public Transform from;
    public Transform to;
    public Sprite goldIcon;

    Text _contentText;

    float _fromValue;
    float _toValue;
    bool _isReady = false;

    /// <summary>
    /// Fills in missing references only while not yet ready, and reports ready only when from, to
    /// and goldIcon are all set.
    /// </summary>
    public bool IsReady()
    {
        if(!_isReady)
        {
            InitDefault();
        }

        if (null != from && null != to && null != goldIcon)
        {
            _isReady = true;
        }
        else
        {
            _isReady = false;
        }
        return _isReady;
    }

    void Awake()
    {
        InitDefault();
    }

    void InitDefault()
    {
        // Before PoolManager is ready nothing is filled in, so IsReady stays false and ShowEffect
        // does nothing.
        if (!PoolManager.IsReady)
        {
            return;
        }

        // Runs whenever InitDefault does, so it replaces any sprite passed to Init.
        goldIcon = MonoSingleton<PoolManager>.instance.LoadSprite("views/home", "ui-btn-coin@2x");

        if (null == goldIcon)
        {
            Debug.LogError("not find gold icon");
        }

        if (null == to)
        {
            var gold = FindObjectOfType<GoldBtn>();
            if (null != gold)
            {
                to = gold.transform;
            }
        }

        if (null == from)
        {
            from = this.transform;
        }
    }

    public void Init(Transform from, Transform to, Sprite goldIcon)
    {
        this.from = from;
        this.to = to;
        this.goldIcon = goldIcon;
    }

    void SetTween(GameObject go)
    {
        Sequence seq = DOTween.Sequence();
        // The 0.5 scale set in CreateGoldEffect is captured here, so the coin grows from zero back
        // to it.
        Vector3 initScale = go.transform.localScale;
        go.transform.localScale = Vector3.zero;
        seq.Append(go.transform.DOScale(initScale, 0.5f).SetEase(Ease.OutBack));
        // Each coin runs for 1.8 seconds in all: 0.5 to grow, a 0.3 pause, 0.5 to fly, then 0.5 to
        // shrink.
        seq.Append(go.transform.DOMove(to.position, 0.5f).SetEase(Ease.InOutSine).SetDelay(0.3f));
        seq.Append(go.transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack));
        // Runs on each coin's completion, so the text tween starts again once per coin.
        seq.OnComplete(() =>
        {
            Destroy(go);

            ShowTextEffect();
        });
    }

    public void ShowEffect(float fromValue, float toValue, Text textContent)
    {
        if (!IsReady())
        {
            return;
        }
        _contentText = textContent;
        _fromValue = fromValue;
        _toValue = toValue;

        for (int index = 0, count = 9; index < count; ++index)
        {
            // With one float argument Random.Range uses its float overload, so each axis lies in
            // -1 to 1, which becomes ±0.5 after scaling.
            CreateGoldEffect(new Vector3(Random.Range(-1, 1f), Random.Range(-1, 1f)), 0.5f);
        }
    }

    void CreateGoldEffect(Vector3 offset, float scaleFactor)
    {
        GameObject gold_go = new GameObject("Effect");
        gold_go.AddComponent<RectTransform>().gameObject.AddComponent<Image>().sprite = goldIcon;
        gold_go.transform.SetParent(_contentText.transform);
        // Only the offset is scaled, so the coin starts around the source: from at (100,40) with an
        // offset of (1,1) puts the coin at (100.5,40.5).
        gold_go.transform.position = from.position + offset * scaleFactor;
        gold_go.transform.localScale = new Vector3(scaleFactor, scaleFactor);

        SetTween(gold_go);
        // Its own sorting Canvas on the UIFront layer draws the coin above the rest of the UI
        // while it flies.
        gold_go.AddComponent<Canvas>().overrideSorting = true;
        Model<LayerManager>.Instance.SetLayer(gold_go.GetComponent<Canvas>(), LayerGroup.UIFront);
    }

    void ShowTextEffect()
    {
        _contentText.text = _fromValue.ToString(CultureInfo.InvariantCulture);
        _contentText.DOText(_toValue.ToString(CultureInfo.InvariantCulture), 1f, true, ScrambleMode.Numerals);
    }
}
