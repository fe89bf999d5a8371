/*
 * Scrolls two rects down together in a loop, starting both at anchored y 2180.
 */
using UnityEngine;

public class TestLottery : MonoBehaviour
{
    public RectTransform yellowRect;
    public RectTransform contentRect;
    private float speed=2f;
    void Start()
    {
        ResetAnchorPos();
    }

    private void ResetAnchorPos()
    {
        yellowRect.anchoredPosition = new Vector2(0, 2180);
        contentRect.anchoredPosition = new Vector2(0, 2180);
    }

    // Update is called once per frame
    void Update()
    {
        // Moves 10 units per frame (5 × speed 2), so the speed depends on frame rate. At anchored
        // y 530 or below, both rects snap back.
        yellowRect.Translate(Vector3.down * 5*speed);
        contentRect.Translate(Vector3.down * 5*speed);
        if (yellowRect.anchoredPosition.y <= 530)
        {
            ResetAnchorPos();
        }
    }
}
