/*
 * Base for NPC objects: eyeAnim replays the eyes animation every 2 to 5 whole seconds, endlessly.
 */
using UnityEngine;
using System.Collections;

public class npc : baseObject {
	[SerializeField]private tk2dAnimatedSprite eyes;
	
	public virtual  void npcAction() { 
	}
	
	protected IEnumerator eyeAnim() 
	{
		while(true) {
            yield return new WaitForSeconds((float)Random.Range(2, 6));
			eyes.Play();
		}
	}


}
