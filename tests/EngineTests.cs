using UnityEngine;
using Xunit;

public class EngineTests
{
    [Fact]
    public void TweenSlidesATransformOverGameTime()
    {
        Host.Reset();
        tween t = new GameObject("tween").AddComponent<tween>();
        GameObject o = new GameObject("box");
        Coroutine c = t.StartCoroutine(tween.use.Slide(o.transform, 0f, 100f, 0.5f, tween.SIDE.HOR));

        Host.RunSeconds(0.25f);
        Assert.InRange(o.transform.position.x, 10f, 90f);
        Host.RunSeconds(0.3f);
        Assert.Equal(100f, o.transform.position.x, 2);
        Assert.Empty(Host.errors);
    }
}
