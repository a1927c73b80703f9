/*
 * ini starts show, which sets the sprite opaque white, undoing the fade from its last use. show
 * then runs a scale tween, waits 0.3 s, fades the sprite out and returns the object to
 * dungeonManager's splash pool.
 */
using UnityEngine;
using System.Collections;

public class splashEffect_script : MonoBehaviour {

	public enum TYPE{criticalHit};
	public tk2dBaseSprite selfSprite;

	public void ini(TYPE _type){
		StartCoroutine(show());
	}

	IEnumerator show(){
		selfSprite.color = new Color(1, 1, 1, 1);
		yield return StartCoroutine(tween.use.ScaleSprite(selfSprite, 0.5f, 1.2f, 0.15f, tween.OBJSTATE.None));
		yield return new WaitForSeconds(0.3f);
		yield return StartCoroutine(tween.use.alpha(selfSprite, 0f, 0.2f));
		dungeonManager.use.splashEffectPool.Unspawn(gameObject);
	}
}
