/*
 * A sword pickup. On enable it starts its animations. A click plays the glow and then shows sword
 * bubbles, plays a sound, raises baseAt by one and shows "+1". It then frees its tile, adds the
 * tile to the player's open tiles and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class swords : baseObject {
	
	private void Start (){}
	
	public override void  OnEnable (){
		base.OnEnable ();
		StartCoroutine(animHandle());
		StartCoroutine(spriteAnimHandle());
	}
	
	/**
	 * метод, вызываемый при нажатии на объект
	 */
	public override IEnumerator clicked (){
		yield return StartCoroutine(animClickGlow());
		
		guiController.use.StartCoroutine(guiController.use.createBubles(guiController.valTYPE.swords,this.gameObject.transform.position));
		
		dungeonGenerator.use.StartCoroutine(soundManager.Instance.playSound(res.music["sword-unsheathe"])); 
		dungeonManager.use.baseAt++;
		guiController.use.createLootInfo(1,"swords",this.gameObject.transform.position,"+ "); 
		
		parentTile._contains = cellTile.CONTAINS.nothing;
		parentTile.filled = false;
		parentTile.consumable = false;
		playerManager.use.openTilesList.Add(parentTile);
		Destroy(this.gameObject);
		yield return null;
	}
}
