/*
 * Each time it is enabled, a pooled effect waits one frame plus t seconds, then goes back to
 * dungeonManager's chest pool, or to the blood splat pool for any other type.
 */
using UnityEngine;
using System.Collections;

public class effectHandler : MonoBehaviour {

	public enum TYPE{chestEffect,bloodSplatEffect};
	public TYPE _type;
	public float t = 1f;

	void OnEnable(){
		StartCoroutine(giveBack());
	}

	IEnumerator giveBack(){
		yield return 0;
		yield return new WaitForSeconds(t);
		if(_type == TYPE.chestEffect)
			dungeonManager.use.chestEffectPool.Unspawn(gameObject);
		else
			dungeonManager.use.bloodSplatEffectPool.Unspawn(gameObject);
	}
}
