using UnityEngine;
using Xunit;

// The level's shared tweens that nothing in the game starts, started on tween.use in the main menu.
public class TweenTests
{
    // A second spark on the same sprite takes over: the first one's fade-out does not hide the sprite halfway through it.
    [Fact]
    public void ASecondSparkOnTheSameSpriteTakesOverTheFirst()
    {
        Play.Menu();
        tk2dSprite spr = ((GameObject)Object.Instantiate(Resources.Load("sprObj"))).GetComponent<tk2dSprite>();
        // Sparks start 0.3 s apart. At 1.05 s the first one's second has passed, yet the sprite
        // stays. At 1.55 s it is hidden.
        tween.use.StartCoroutine(tween.use.sparkEffect(spr, Vector3.zero, 1f));
        Host.RunSeconds(0.3f);
        tween.use.StartCoroutine(tween.use.sparkEffect(spr, Vector3.zero, 1f));
        Host.RunSeconds(0.75f);
        Assert.True(spr.gameObject.active);
        Host.RunSeconds(0.5f);
        Assert.False(spr.gameObject.active);
    }

    // SlideSpeed with one end value moves along the horizontal side too.
    [Fact]
    public void SlideSpeedMovesAlongTheHorizontalSide()
    {
        Play.Menu();
        Transform t = new GameObject("slid").transform;
        // After one second x is 100, to one decimal place.
        tween.use.StartCoroutine(tween.use.SlideSpeed(t, 100f, 200f, tween.SIDE.HOR));
        Host.RunSeconds(1f);
        Assert.Equal(100f, t.position.x, 1);
    }
}
