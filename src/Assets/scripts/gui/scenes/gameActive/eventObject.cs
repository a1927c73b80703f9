/*
 * Button that pulses its sprite up to 1.2 and back, then fires eventName as a plain or coroutine
 * broadcast, as isCoroutine selects.
 */
using UnityEngine;
using System.Collections;

public class eventObject : baseButton {

	public string eventName;
	public bool isDestroy;
	public tk2dBaseSprite selfSprite;

	public override IEnumerator coClick (){
		yield return StartCoroutine(tween.use.ScaleSprite(selfSprite, 1.2f, 0.1f, tween.OBJSTATE.None));
		yield return StartCoroutine(tween.use.ScaleSprite(selfSprite, 1f, 0.1f, tween.OBJSTATE.None));
		if(!isCoroutine)
			Messenger.Broadcast(eventName);
		else
			Messenger.CoBroadcast(eventName);
		if(isDestroy) Destroy(gameObject);
		// Still runs after Destroy, which takes effect only at the end of the frame.
		isPressed = false;
	}
}
