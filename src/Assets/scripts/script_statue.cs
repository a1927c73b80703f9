/*
 * A statue object reacts to its first click only. That click registers vanishStatue for the
 * vanishStatue message, updates the Corpse achievement, opens the notify_statue menu and pauses
 * the game. vanishStatue tints the sprite opaque white, fades it out and destroys the object.
 */
using UnityEngine;
using System.Collections;

public class script_statue : baseObject
{

	private bool isPressed = false;

	public override void OnEnable(){
		base.OnEnable();
	}
	
	public void Start(){
		selfSprite.spriteId = selfSprite.GetSpriteIdByName("rip");

	}
	
	public override IEnumerator clicked(){
		yield return null;
		if(isPressed == true) yield break;
		isPressed = true;
		Messenger.CoAddListener("vanishStatue", vanishStatue);
		achieveState.Instance.updateAchieve(1,1f,"grp.Corpse");
		Instantiate(res.menus["notify_statue"],new Vector3(320,480,0),Quaternion.identity);
		Messenger.Broadcast("gamePaused",true);
	}
	public IEnumerator vanishStatue()
	{
		yield return StartCoroutine(tween.use.colorChange(selfSprite,new Color(1,1,1,1),0.2f));
		yield return StartCoroutine(tween.use.fade(selfSprite,0f,0.1f,tween.FADESTATE.None));
		Destroy(gameObject);
	}
}
