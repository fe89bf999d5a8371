using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ImageAnimatorTests
{
    [Fact]
    public void CyclesItsSpritesAsTimePasses()
    {
        var go = new GameObject("anim");
        var image = go.AddComponent<Image>();
        var animator = go.AddComponent<ImageAnimator>();
        animator.Sprites = new[] { TestSetup.NewSprite("a"), TestSetup.NewSprite("b"), TestSetup.NewSprite("c") };
        animator.speed = 2f;

        var seen = new System.Collections.Generic.HashSet<string>();
        for (int i = 0; i < 120; i++)
        {
            EngineLoop.Frame();
            seen.Add(image.sprite.name);
            Assert.Equal(animator.Sprites[(int)(Time.time * 2f) % 3], image.sprite);
        }
        Assert.Equal(3, seen.Count);
        Object.Destroy(go);
    }
}
