/*
 * Gives the meat man monster a blinking eye and a faster attack. Enabling it starts an endless
 * coroutine that, every 5 to 15 seconds, plays the eye-closing clip and returns to the open-eye
 * clip when that clip completes.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class meatMan : monster {
	
	public override void Awake (){
		base.Awake();
	}
	
	public override void OnEnable (){
		base.OnEnable();
		StartCoroutine(eyesAnim());
	}
	
	private void eyeCompleteDelegate(tk2dAnimatedSprite sprite, int clipId)
	{	
		sprite.Play("meatMan_eyes");
	}
	
	public IEnumerator eyesAnim(){
		
		tk2dAnimatedSprite eyeSprite = transform.Find("body/eye").GetComponent<tk2dAnimatedSprite>();
		
		while(true){
			yield return new WaitForSeconds(UnityEngine.Random.Range(5f,15f));
			
			eyeSprite.Play("meatMan_eyesClose");
			eyeSprite.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(eyeCompleteDelegate);
		}
	}
	
 	public override IEnumerator attackAnimationHandle (Vector3 pPos)
    {
		isAnimating = true;
    	// Playing at 4x and waiting length/4 makes the wait cover exactly one sped-up play of the
    	// clip before idle resumes.
    	gameObject.animation[prefixID + "_Attack"].speed = 4f;
        gameObject.animation.Play(prefixID + "_Attack");
		
        StartCoroutine(dungeonManager.use.performFx(new Vector3(pPos.x, pPos.y - 15, -8), "spell&attack_anims", classAttackFxID, .1f));
        yield return new WaitForSeconds(gameObject.animation[prefixID + "_Attack"].length / 4);
        
        gameObject.animation.Play(prefixID + "_Idle");
		isAnimating = false;
    }
}
