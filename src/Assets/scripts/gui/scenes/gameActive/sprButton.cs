/*
 * Sprite button built on baseButton. Start finds the sprite child and adds a box collider sized to
 * it if none exists. coClick plays a grow-and-shrink pulse, with an optional blink, then
 * broadcasts btnActionID as a plain or coroutine message.
 */
using UnityEngine;
using System.Collections;

public class sprButton : baseButton {

	public tk2dTextMesh btnText;
	
	public tk2dBaseSprite btnSpr;
	
	public string sprOffId;
	public string sprOnId;
	
	[SerializeField] private bool isBlink;
	public float baseSize = 1f;
	
	public override void Start ()
	{
		if(btnSpr == null)
		{
			btnSpr = gameObject.transform.Find("btnSprite").GetComponent<tk2dBaseSprite>();	
		}
			
		if(!gameObject.GetComponent<BoxCollider>())
		{
			Bounds bnds = btnSpr.GetBounds();
	    	Vector2 bndsSz = bnds.size;
			BoxCollider _box = gameObject.AddComponent<BoxCollider>(); 
			_box.size = new Vector3(bndsSz.x, bndsSz.y, 1);
		}
	}
	
	public override IEnumerator coClick()
	{		
		// A click is ignored while the game is paused unless affectPause is set, when no action is
		// assigned, or while a press is still pending.
		if(gameState.Instance.isGamePaused && !affectPause) yield break;
		if (btnActionID == string.Empty || isPressed) yield break;	
		
		if(isBlink)
		{
			StartCoroutine(tween.use.alpha(btnSpr, 1f, 0.1f));		
			yield return StartCoroutine(tween.use.ScaleSprite(btnSpr, baseSize + 0.1f , 0.1f, tween.OBJSTATE.None));
			
			// After flashing to full opacity, a blinking button settles at alpha 150/255, about
			// 0.59.
			StartCoroutine(tween.use.alpha(btnSpr, (150f/255f), 0.1f));		
			yield return StartCoroutine(tween.use.ScaleSprite(btnSpr, baseSize , 0.1f, tween.OBJSTATE.None));
		}
		else
		{
			yield return StartCoroutine(tween.use.ScaleSprite(btnSpr, baseSize + 0.1f , 0.1f, tween.OBJSTATE.None));
			yield return StartCoroutine(tween.use.ScaleSprite(btnSpr, baseSize , 0.1f, tween.OBJSTATE.None));
		}
		
		if(!isCoroutine)
		{
			Messenger.Broadcast(btnActionID);		
		}
		else
		{
			Messenger.CoBroadcast(btnActionID);
		}
		
		// Non-rapid buttons stay locked for half a second after the broadcast.
		if(!rapidButton)
		{
			yield return new WaitForSeconds(0.5f);
			isPressed = false;
		}
		else
		{
			isPressed = false;
		}
	}	
	
}
