using UnityEngine;
using Xunit;

public class TweenTests
{
    [Fact]
    public void TweenButtonRunsItsClickOnlyAfterItsTween()
    {
        var go = new GameObject("button", typeof(RectTransform));
        ((RectTransform)go.transform).sizeDelta = new Vector2(100, 100);
        var button = go.AddComponent<TweenButton>();
        int clicks = 0;
        button.onClick.AddListener(() => clicks++);

        Assert.True(EngineLoop.Click(go));
        Assert.Equal(0, clicks);
        Assert.True(go.transform.localScale.x < 1f);

        EngineLoop.Run(0.5f);
        Assert.Equal(1, clicks);
        Assert.Equal(Vector3.one, go.transform.localScale);
        Object.Destroy(go);
    }

    private static UIScaleSimple NewScaleTween(UITweenBase.LoopType loop)
    {
        var go = new GameObject("scale");
        var tween = go.AddComponent<UIScaleSimple>();
        tween.Delay = 0.2f;
        tween.Loop = loop;
        tween.TweenTarget = new[] { new UIScaleSimpleArgs { To = new Vector3(2, 2, 2), Duration = 0.5f } };
        return tween;
    }

    [Fact]
    public void ScaleTweenWaitsPlaysAndEndsOnce()
    {
        var tween = NewScaleTween(UITweenBase.LoopType.NoLoop);
        int finished = 0;
        tween.ResetPlayState();
        tween.Play(true, () => finished++);

        EngineLoop.Run(0.15f);
        Assert.Equal(Vector3.one, tween.transform.localScale);
        EngineLoop.Run(0.3f);
        Assert.InRange(tween.transform.localScale.x, 1.01f, 1.99f);
        EngineLoop.Run(1f);
        Assert.Equal(new Vector3(2, 2, 2), tween.transform.localScale);
        Assert.Equal(1, finished);
        Object.Destroy(tween.gameObject);
    }

    [Fact]
    public void PingPongScaleTweenComesBackAndResetsWhenDisabled()
    {
        var tween = NewScaleTween(UITweenBase.LoopType.PingPong);

        EngineLoop.Run(0.75f);
        Assert.InRange(tween.transform.localScale.x, 1.9f, 2f);
        EngineLoop.Run(0.4f);
        Assert.InRange(tween.transform.localScale.x, 1.01f, 1.9f);

        tween.gameObject.SetActive(false);
        Assert.Equal(Vector3.one, tween.transform.localScale);
        Object.Destroy(tween.gameObject);
    }
}
