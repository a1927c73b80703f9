/*
 * A slot-machine tile that cycles through coin, heart, sword and trap icons until it is clicked,
 * then applies whichever icon is showing. randomChange shuffles a fixed seven-entry reel and steps
 * through it every 0.15 s while isSelected is false. Clicking sets isSelected, which ends the
 * cycle after its current wait, applies the reward or penalty and then removes the tile object.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class slotScript : baseObject {

	public enum OBJECTS{
		coin,
		heart,
		sword,
		trap
	}
	public OBJECTS _object;
	[SerializeField]
	tk2dSprite objSprite;

	private bool isSelected = false;
	
	public override void  OnEnable (){
		base.OnEnable ();
		StartCoroutine(randomChange());
	}

	public IEnumerator randomChange (){
		// The reel has three coins, two traps, one sword and one heart, so a coin shows on 3 of 7
		// steps.
		List<slotScript.OBJECTS> objects = new List<slotScript.OBJECTS>();
		objects.Add(slotScript.OBJECTS.sword);
		objects.Add(slotScript.OBJECTS.coin);
		objects.Add(slotScript.OBJECTS.trap);
		objects.Add(slotScript.OBJECTS.coin);
		objects.Add(slotScript.OBJECTS.heart);
		objects.Add(slotScript.OBJECTS.trap);
		objects.Add(slotScript.OBJECTS.coin);

		List<slotScript.OBJECTS> RandomObjects = new List<slotScript.OBJECTS>();

		// Each pass moves one random entry into the new list, so every ordering of the seven
		// entries is possible.
		while (objects.Count>0) {
			int id = UnityEngine.Random.Range(0,objects.Count);
			RandomObjects.Add(objects[id]);
			objects.RemoveAt(id);
		}

		int num = 0;
		while (!isSelected) {
			_object = RandomObjects [num];
			switch (_object) {
			case slotScript.OBJECTS.coin:
				objSprite.SwitchCollectionAndSprite(dungeonManager.use.sprDatas[5],13);
				break;
			case slotScript.OBJECTS.heart:
				objSprite.SwitchCollectionAndSprite(dungeonManager.use.sprDatas[5],15);
				break;
			case slotScript.OBJECTS.sword:
				objSprite.SwitchCollectionAndSprite(dungeonManager.use.sprDatas[5],14);
				objSprite.scale = new Vector3(0.9f,0.9f,0.9f);
				break;
			case slotScript.OBJECTS.trap:
				objSprite.SwitchCollectionAndSprite(dungeonManager.use.sprDatas[5],11);
				objSprite.scale = new Vector3(0.9f,0.9f,0.9f);
				break;
			}
			num++;
			// Wraps after index 6, the last of the seven reel entries.
			if(num>6){
				num = 0;
			}
			yield return new WaitForSeconds(0.15f);
		}
	}

	
	public override IEnumerator clicked ()
	{
		yield return 0;
		// A second click does nothing once a result has been taken.
		if (isSelected) yield break;
		isSelected = true;
		switch (_object) {
		case slotScript.OBJECTS.coin:
			// For example, tempDungeonNum 5 gives ceil(1.25) = 2, so 3 + 2·2 = 7 coins.
			int coinAmount = 3 + 2*Mathf.CeilToInt(gameState.Instance.tempDungeonNum*0.25f);
			guiController.use.createCurrencyInformer(coinAmount,"coins");
			guiController.use.createLootInfo(coinAmount,"coins",this.gameObject.transform.position,"+ "); 
			break;
		case slotScript.OBJECTS.heart:
			// tempDungeonNum 5 gives 2·2 = 4 hearts.
			int amount = 2*Mathf.CeilToInt(gameState.Instance.tempDungeonNum*0.25f);
			dungeonManager.use.heartAmount+=amount;
			guiController.use.StartCoroutine(guiController.use.createBubles(guiController.valTYPE.hearts,this.gameObject.transform.position));
			guiController.use.createLootInfo(amount,"hearts",this.gameObject.transform.position,"+ "); 
			break;
		case slotScript.OBJECTS.sword:
			guiController.use.StartCoroutine(guiController.use.createBubles(guiController.valTYPE.swords,this.gameObject.transform.position));
			dungeonManager.use.baseAt++;
			guiController.use.createLootInfo(1,"swords",this.gameObject.transform.position,"+ "); 
			break;
		case slotScript.OBJECTS.trap:
			Instantiate(res.fxs["skull"],new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y,-9),Quaternion.identity);			
			// Uses CeilToInt, so tempDungeonNum 5 costs 1 + 2 = 3 hearts.
			int val = 1 + Mathf.CeilToInt(gameState.Instance.tempDungeonNum*0.25f);
			dungeonManager.use.heartAmount-=val;
			gameState.Instance.trapsFallen++;
			break;
		}
		// The tile is freed first, then the 0.6 s wait lets the feedback show before the poof at z
		// -8 and the destroy.
		parentTile._contains = cellTile.CONTAINS.nothing;
		parentTile.filled = false;
		yield return new WaitForSeconds(0.6f);
		dungeonManager.use.poofEffectPool.Spawn(new Vector3(this.gameObject.transform.position.x,this.gameObject.transform.position.y,-8), Quaternion.identity);
		Destroy(this.gameObject);
	}
}
