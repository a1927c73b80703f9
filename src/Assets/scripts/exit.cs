/*
 * Handles a dungeon's exit door. An openDoor message moves the key to the door once and sets
 * haveMasterKey. A click passes the dungeon only after that; before it, a blinking hint is shown
 * and the door stays clickable.
 */
using UnityEngine;
using System.Collections;

public class exit : baseObject {

	public override void OnEnable (){
		Messenger.CoAddListener("openDoor", openDoor);
	}

	public IEnumerator CloseDoor (){
		yield return new WaitForSeconds(0.3f);
		StartCoroutine(soundManager.Instance.playSound(res.music["closeDoor"]));
		yield return StartCoroutine(animClickGlow());
	}

	IEnumerator openDoor (){
		// Checking haveMasterKey first makes any later openDoor message do nothing.
		if(dungeonManager.use.haveMasterKey) yield break;
		dungeonManager.use.haveMasterKey = true;
		yield return StartCoroutine(dungeonManager.use.key.MoveToExit(transform.position));
		dungeonManager.use.key.keyObj.active = false;
		Messenger.Broadcast("AddKey");
	}

	public override IEnumerator clicked (){
		yield return 0;
		if(isClicked) yield break;
		if(!dungeonManager.use.haveMasterKey){
			StartCoroutine(tween.use.ShowTextBlinked("You need the key", new Vector3(320,600,1), 1));
			yield break;
		}
		isClicked = true;
		Messenger.CoBroadcast("menu_dungeonPassed");
	}
}
