// Stand-in for tk2d's tk2dAnimatedSprite: blank clips last zero seconds, so a Play ends on the next frame and calls animationCompleteDelegate.
using System.Collections;
using UnityEngine;

public class tk2dAnimatedSprite : tk2dSprite
{
	public delegate void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId);
	public AnimationCompleteDelegate animationCompleteDelegate;
	public tk2dSpriteAnimation anim;
	public int clipId;
	public bool playAutomatically;
	int plays;

	public float ClipTimeSeconds { get { return 0f; } }

	public void Play(string name)
	{
		clipId = anim.GetClipIdByName(name);
		Play();
	}

	public void Play()
	{
		StartCoroutine(End(++plays));
	}

	IEnumerator End(int play)
	{
		yield return null;
		if (play == plays && animationCompleteDelegate != null) animationCompleteDelegate(this, clipId);
	}
}
