/*
 * Lays out a small pool of reusable item cards in a horizontal strip and recycles them as the
 * strip scrolls, so a long list needs only a few live cards. Init clears the content, sizes it for
 * every item plus one empty slot at each end, builds the cards and records their home positions.
 * After one frame it hands the cards to OnInitFinish. From then on, Update moves cards that leave
 * one edge over to the other edge, shifts their Id by the pool size, and reports each move through
 * OnSkinNodeTurn. It also marks the middle card as selected, and while no mouse button is held it
 * pulls each card toward its home slot.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Layout settings for ScrollSelectItem. Only Content and TotalItemNumber come from the
/// constructor; the other fields keep their defaults unless the caller sets them.
/// </summary>
public class ScrollSelectItemInitArgs
{
    public RectTransform Content;
    public int TotalItemNumber = 20;
    public float Spacing = 50;
    public Vector2 ItemNormalSize = new Vector2(170, 265);
    public int ItemNumber = 3;
    public Action<List<SkinRect>> OnInitFinish;

    public ScrollSelectItemInitArgs(RectTransform content, int totalItemNumber)
    {
        Content = content;
        TotalItemNumber = totalItemNumber;
    }
}

public class ScrollSelectItem : MonoBehaviour
{
    [SerializeField]
    private RectTransform _content;
    [SerializeField]
    private ScrollSelectItemInitArgs curArgs;

    private bool _isReady;

    public Action<SkinRect> OnSkinNodeTurn;

    [SerializeField]
    private List<SkinRect> _nodeList;
    [SerializeField]
    private Vector2 _leftVec;
    [SerializeField]
    private Vector2 _rightVec;
    [SerializeField]
    private Vector2 _midVec;
    [SerializeField]
    private Vector2 _offsetPerNode;

    /// <summary>
    /// Without a content rect the component disables itself, so Update never runs. Otherwise layout
    /// happens in the coroutine, which enables the component again when it finishes.
    /// </summary>
    public void Init(ScrollSelectItemInitArgs args)
    {
        if (null == args.Content)
        {
            enabled = false;
            return;
        }

        _content = args.Content;
        StartCoroutine("InitSchedule", args);
    }

    private IEnumerator InitSchedule(ScrollSelectItemInitArgs args)
    {
        // Destroy is deferred, so the old children are still counted during this frame. That is
        // one reason the callback below waits for the end of the frame.
        for (int i = 0, mLen = args.Content.childCount; i < mLen; i++)
        {
            GameObject.Destroy(args.Content.GetChild(i).gameObject);
        }

        Vector2 contentSize = new Vector2(args.ItemNormalSize.x, args.ItemNormalSize.y);
        // Two extra zones pad the ends for the Ids -1 and TotalItemNumber. With the defaults, 22
        // zones × 170 = 3740, plus 50 × 23 spacings = 1150, gives a width of 4890.
        int totalItemZone = args.TotalItemNumber + 2;
        contentSize.x *= totalItemZone;
        contentSize.x += args.Spacing * (totalItemZone + 1);

        _content.sizeDelta = contentSize;
        _content.anchoredPosition = Vector2.zero;

        curArgs = args;

        bool isSingle = !(curArgs.ItemNumber % 2 == 0);

        float offsetX = args.ItemNormalSize.x + args.Spacing;
        Vector2 posLeft = new Vector2(-contentSize.x / 2 + args.ItemNormalSize.x / 2, 0);
        // With an even card count there is no centre card, so the row shifts left by half a step
        // (110 with the defaults) to stay centred.
        if (!isSingle)
        {
            Vector2 xOffset = new Vector2(offsetX / 2, 0);
            posLeft -= xOffset;
        }

        _nodeList = new List<SkinRect>();
        SkinRect.ResetProgress();
        GameObject skinRectPrefab = Resources.Load<GameObject>("prefabs/views/DressingViewNeed/SkinRect");
        for (int i = 0, len = curArgs.ItemNumber; i < len; i++)
        {
            GameObject go = Instantiate(skinRectPrefab, _content);
            SkinRect node = go.gameObject.AddComponent<SkinRect>();
            // Ids start at -1, which is the left padding slot. Id i-1 therefore maps card i to
            // data index i-1 until the card is recycled.
            node.Id = i - 1;//初始值就是id组成部分，-1 0 1 for 3 
            _nodeList.Add(node);

            RectTransform rt = go.GetComponent<RectTransform>();
            if (null == rt) continue;


            Vector2 pos = posLeft;
            pos.x += i * offsetX;
            rt.anchoredPosition = pos;

            go.SetActive(false);
        }

        _leftVec = _nodeList[0].SkinNode.position;
        _rightVec = _nodeList[_nodeList.Count - 1].SkinNode.position;

        // The distance between neighbouring home slots in world space, taken from the first and
        // last cards.
        _offsetPerNode = new Vector2((_rightVec.x - _leftVec.x) / (_nodeList.Count - 1), 0);
        _midVec = (_leftVec + _rightVec) / 2;

        yield return new WaitForEndOfFrame();

        if (null != args.OnInitFinish) args.OnInitFinish(_nodeList);

        _isReady = true;

        enabled = true;
    }

    /// <summary>
    /// Moves one edge card to the opposite edge and changes its Id by the pool size. With 3 cards,
    /// a left card with Id -1 becomes Id 2. It refuses, and returns false, once the Id would go
    /// past TotalItemNumber or below -1, so Ids stay inside the padded range.
    /// </summary>
    private bool SkinNodeTurn(SkinNodeTurnType type)
    {
        SkinRect tempNode = null;

        if (type == SkinNodeTurnType.Left2Right)
        {
            SkinRect node = _nodeList[0];
            if (node.Id + curArgs.ItemNumber > curArgs.TotalItemNumber) return false;
            _nodeList.RemoveAt(0);
            node.SkinNode.position = (Vector2)_nodeList[_nodeList.Count - 1].SkinNode.position + _offsetPerNode;
            node.Id += curArgs.ItemNumber;
            _nodeList.Add(node);
            tempNode = node;
        }
        else if (SkinNodeTurnType.Right2Left == type)
        {
            SkinRect node = _nodeList[_nodeList.Count - 1];
            if (node.Id - curArgs.ItemNumber < -1) return false;
            _nodeList.RemoveAt(_nodeList.Count - 1);
            node.SkinNode.position = (Vector2)_nodeList[0].SkinNode.position - _offsetPerNode;
            node.Id -= curArgs.ItemNumber;
            _nodeList.Insert(0, node);
            tempNode = node;
        }

        if (null != OnSkinNodeTurn && null != tempNode) 
            OnSkinNodeTurn(tempNode);


        return true;
    }

    void Update()
    {
        if (!_isReady) return;

        // Each loop keeps recycling for as long as the edge card is still past its bound and a
        // turn is allowed. One frame can therefore catch up with a fast scroll.
        while (_nodeList[0].Check(_leftVec - _offsetPerNode) == SkinRect.SkinNodeCheckResult.OverLeft
            && SkinNodeTurn(SkinNodeTurnType.Left2Right)) ;

        while (_nodeList[_nodeList.Count - 1].Check(_rightVec + _offsetPerNode) == SkinRect.SkinNodeCheckResult.OverRight
            && SkinNodeTurn(SkinNodeTurnType.Right2Left)) ;



        for (int i = 0, len = _nodeList.Count; i < len; i++)
        {
            // Count/2 is index 1 for 3 cards, which is the centre card.
            _nodeList[i].UpdateSelect(i == _nodeList.Count / 2);
        }

        if (Input.GetMouseButton(0))
        {
            return;
        }

        // Halving the remaining gap each frame eases the cards back to their home slots once the
        // pointer is released. Assigning a Vector2 sets z to 0.
        for (int i = 0, len = _nodeList.Count; i < len; i++)
        {
            Vector3 pos = _nodeList[i].SkinNode.position;
            pos = Vector2.Lerp(pos, _leftVec + _offsetPerNode * i, 0.5f);
            _nodeList[i].SkinNode.position = pos;
        }
    }
}
