/*
 * A row of five skin nodes under a GameObject named Content, recycled horizontally. Start records
 * the first and last nodes' world positions as the edges. Update moves any node that has gone past
 * an edge to the opposite end of both nodeList and the row.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Test2 : MonoBehaviour
{
    [System.Serializable]
    private class SkinRect
    {
        public RectTransform SkinNode;
        Text _text;

        /// <summary>
        /// Expects a child named Text that holds a Text component. A node that is not a
        /// RectTransform leaves SkinNode null.
        /// </summary>
        public SkinRect(Transform skinNode)
        {
            SkinNode = skinNode as RectTransform;
            _text = skinNode.Find("Text").GetComponent<Text>();
        }

        public enum SkinNodeCheckResult
        {
            InRange = 0,
            OverLeft,
            OverRight
        }

        /// <summary>
        /// Compares world x only: OverLeft when the node lies left of pos, OverRight when it lies
        /// right, and InRange only when the x values are equal. For example, a node at 95 checked
        /// against pos 100 gives OverLeft.
        /// </summary>
        public SkinNodeCheckResult Check(Vector2 pos)
        {
            Debug.LogError(pos + "??" + SkinNode.position);
            if (SkinNode.position.x < pos.x)
            {
                return SkinNodeCheckResult.OverLeft;
            }

            if (SkinNode.position.x > pos.x)
            {
                return SkinNodeCheckResult.OverRight;
            }

            return SkinNodeCheckResult.InRange;
        }

        /// <summary>
        /// Shows the selection through the label and a 0.1 second DOTween scale to 1.3, or back to
        /// 1.
        /// </summary>
        public void UpdateSelect(bool isSelect)
        {
            if (isSelect)
            {
                _text.text = "Select";
                SkinNode.DOScale(1.3f, 0.1f);
            }
            else
            {
                _text.text = "No Select";
                SkinNode.DOScale(1f, 0.1f);
            }
        }
    }

    enum SkinNodeTurnType
    {
        Right2Left = 0,
        Left2Right,
    }

    [SerializeField] private List<SkinRect> nodeList;

    /// <summary>
    /// A step of 10 used as the edge tolerance in Update and as the spacing of a recycled node.
    /// </summary>
    private Vector2 offsetPerNode = new Vector2(10f, 0);

    [SerializeField] Vector2 _leftVec;
    [SerializeField] Vector2 _rightVec;
    [SerializeField] Vector2 _midVec;

    void Start()
    {
        nodeList = new List<SkinRect>();
        GameObject content = GameObject.Find("Content");
        for (int i = 0, length = 5; i < length; i++)
        {
            nodeList.Add(new SkinRect(content.transform.GetChild(i)));
        }

        _leftVec = nodeList[0].SkinNode.position;
        _rightVec = nodeList[nodeList.Count - 1].SkinNode.position;

        _midVec = (_leftVec + _rightVec) / 2;
    }

    /// <summary>
    /// Moves one end node to the other end. Left2Right places the first node offsetPerNode past the
    /// last node's anchoredPosition, so a last node at x 40 puts it at 50. Right2Left does the
    /// mirror image.
    /// </summary>
    void SkinNodeTurn(SkinNodeTurnType type)
    {
        if (type == SkinNodeTurnType.Left2Right)
        {
            //最左换到最右
            var node = nodeList[0];
            nodeList.RemoveAt(0);
            node.SkinNode.anchoredPosition = nodeList[nodeList.Count - 1].SkinNode.anchoredPosition + offsetPerNode;
            nodeList.Add(node);
        }

        if (type == SkinNodeTurnType.Right2Left)
        {
            //最右换到最左
            var node = nodeList[nodeList.Count - 1];
            nodeList.RemoveAt(nodeList.Count - 1);
            node.SkinNode.anchoredPosition = nodeList[0].SkinNode.anchoredPosition - offsetPerNode;
            nodeList.Insert(0, node);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Recycles the first node while its x is below the left edge minus 10. Each pass rechecks
        // the new first node.
        while (nodeList[0].Check(_leftVec - offsetPerNode) == SkinRect.SkinNodeCheckResult.OverLeft)
        {
            Debug.LogError("left");
            SkinNodeTurn(SkinNodeTurnType.Left2Right);
        }

        while (nodeList[nodeList.Count - 1].Check(_rightVec + offsetPerNode) == SkinRect.SkinNodeCheckResult.OverRight)
        {
            Debug.LogError("right");
            SkinNodeTurn(SkinNodeTurnType.Right2Left);
        }
    }
}
