/*
 * A skill upgrade button. On enable its pointer is reset to x 215, then it starts waiting for
 * clicks and swings the pointer 25 units left and back forever. A click pulses the text to 1.2
 * scale and back, sends btnActionID as a plain or coroutine message depending on isCoroutine, and
 * clears isPressed.
 */
using UnityEngine;
using System.Collections;

public class button_skillUpgrade : baseButton {
	public tk2dTextMesh btnText;
	public Transform pointer;
	
	public override void Start (){
	}
	
	public override void  OnEnable (){
		pointer.localPosition = new Vector3(215,pointer.localPosition.y,pointer.localPosition.z);
		StartCoroutine(waitForClick());
		StartCoroutine(pointerAnimation());
	}
	
	public IEnumerator pointerAnimation (){
		while(true){
			yield return StartCoroutine(tween.use.SlideOffSet(pointer,-25,0.4f,tween.SIDE.HOR));
			yield return StartCoroutine(tween.use.SlideOffSet(pointer,25,0.3f,tween.SIDE.HOR));
		}
	}
	
	public override IEnumerator coClick (){
		yield return StartCoroutine(tween.use.ScaleSprite(btnText,1.2f,0.1f,tween.OBJSTATE.None));
		yield return StartCoroutine(tween.use.ScaleSprite(btnText,1f,0.1f,tween.OBJSTATE.None));
		if(!isCoroutine)
			Messenger.Broadcast(btnActionID);
		else
			Messenger.CoBroadcast(btnActionID);
		isPressed = false;
		yield return 0;
		
	}
}
