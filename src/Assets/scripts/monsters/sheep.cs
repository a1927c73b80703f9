/*
 * Sheep monster with its own hurt and attack timings: each handler speeds up its clip, holds
 * isAnimating, and waits the clip length divided by that speed, one sped-up play, before returning
 * to idle.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class sheep : monster {
	
	public override void Awake (){
		base.Awake();
	}
	
	public override void OnEnable (){
		base.OnEnable();
	}
	
	
	 public override IEnumerator hitAnimationHandle ()
     {
        isAnimating = true;
        gameObject.animation[prefixID + "_Hurt"].speed = 3f;
        gameObject.animation.CrossFade(prefixID + "_Hurt");

        yield return new WaitForSeconds(gameObject.animation[prefixID + "_Hurt"].length / 3);
        gameObject.animation.Play(prefixID + "_Idle");
        // Death starts only after the hurt clip finishes, and only when hp is exactly 0.
        if (hp == 0)
            StartCoroutine(DestroySelf());
        isAnimating = false;
    }

    public override IEnumerator attackAnimationHandle (Vector3 pPos)
    {
		isAnimating = true;
        gameObject.animation[prefixID + "_Attack"].speed = 2.5f;
        gameObject.animation.Play(prefixID + "_Attack");
		
		StartCoroutine(dungeonManager.use.performFx(new Vector3(pPos.x, pPos.y - 15, -8), "spell&attack_anims", classAttackFxID, .1f));
        yield return new WaitForSeconds(gameObject.animation[prefixID + "_Attack"].length / 2.5f);
        
        gameObject.animation.Play(prefixID + "_Idle");
		isAnimating = false;
    }
	
}
