/*
 * A scroll pickup on a dungeon tile. When enabled unlocked on a tile, it may be locked behind a
 * challenge door or a greedy door. Start draws a random scroll item if none was assigned and sets
 * the spell icon. A click on an unopened, unlocked scroll opens it only if checkInventorySpace
 * finds room. Opening adds the item to the inventory, flashes the sprites white then black, frees
 * the tile and destroys the object.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class spellBook : baseObject {
	public tk2dSprite spellSprite;

	public item_loot  _item;
	public bool opened;

	public override void OnEnable ()
	{
		if(!locked && parentTile !=null){
			AddDoors();
		}
	}

	//создаем двери
	public void AddDoors(){
		// Range(0,101) yields 0 to 100, so 60 of 101 values return here and the scroll stays
		// unlocked.
		if(UnityEngine.Random.Range(0,101) > 40) return;
		locked = true;
		// Keeps the position from before the move.
		tempPos = this.gameObject.transform.position;
		// The door sits 0.2 in front of the tile on z. The scroll goes 3 units lower and 0.1
		// behind the door.
		Vector3 destination = new Vector3(this.gameObject.transform.position.x,this.gameObject.transform.position.y,parentTile.selfObject.transform.position.z-0.2f);
		this.gameObject.transform.position = destination+ new Vector3(0,-3,0.1f);

		// Values 41 to 100 give a challenge door and 0 to 40 give a greedy door.
		if(UnityEngine.Random.Range(0,101) > 40 ){
			GameObject gObj = Instantiate(res.tempObjects["challengeDoor"],destination,Quaternion.identity) as GameObject;
			challengeDoor doorScript = gObj.GetComponent<challengeDoor>();
			// Starts the door's click coroutine right away and links the door to this tile and
			// object.
			doorScript.StartCoroutine(doorScript.coClick());
			doorScript.isActive = true;
			doorScript.parentTile = parentTile;
			doorScript.parentObj = this.GetComponent<baseObject>();
		}else{
			GameObject gObj = Instantiate(res.tempObjects["greedyDoor"],destination,Quaternion.identity) as GameObject;
			greedyDoor doorScript = gObj.GetComponent<greedyDoor>();
			doorScript.StartCoroutine(doorScript.coClick());
			doorScript.isActive = true;
			doorScript.parentTile = parentTile;
			doorScript.parentObj = this.GetComponent<baseObject>();
		}
	}
	public void Start(){
		if(_item == null)
			_item = randomLoot(res.items_loot);

	}

	
	/**
	 * метод, вызываемый при нажатии на объект
	 */
	public override IEnumerator clicked (){
		yield return 0;
		if(opened) yield break;
		if(locked) yield break;
		// Runs the opening without waiting for it.
		StartCoroutine(performOpenBag());
	}
	
	public  IEnumerator performOpenBag(){
		if(checkInventorySpace(_item.loot_type)){
			StartCoroutine(openBag());
		}else{
			StartCoroutine(tween.use.ShowTextBlinked("Not enough space",new Vector3(320,240,1),1));
		}
		yield return 0;
	}
	public IEnumerator openBag (){
		gameState.Instance.looterNum++;
		opened = true;
		parentTile.filled = false;
		AddRuneToInventory();
		StartCoroutine(soundManager.Instance.playSound(res.music["scroll"]));
		StartCoroutine(selfDestroy());
		yield return 0;
	}
	/**
	 * собственно, разрушение энтити
	 */
	private IEnumerator selfDestroy (){
		// The tweens run on guiController, so they are not tied to this object, which is destroyed
		// after the 0.3 s of flashes.
		guiController.use.StartCoroutine(tween.use.colorChange(selfSprite,new Color(1,1,1,1),0.1f));
		guiController.use.StartCoroutine(tween.use.colorChange(spellSprite,new Color(1,1,1,1),0.1f));
		yield return new WaitForSeconds(0.1f);
		guiController.use.StartCoroutine(tween.use.colorChange(selfSprite,new Color(0,0,0,1),0.2f));
		guiController.use.StartCoroutine(tween.use.colorChange(spellSprite,new Color(0,0,0,1),0.2f));
		yield return new WaitForSeconds(0.2f);
		
		parentTile._contains = cellTile.CONTAINS.nothing;
		parentTile.filled = false;
		// After the flashes, the tile is cleared, marked not consumable and added to the player's
		// open tiles.
		parentTile.consumable = false;
		playerManager.use.openTilesList.Add(parentTile);
		Destroy(this.gameObject);
		
	}

	/**
	 * добавление рунки в инвентарь
	 */
	void AddRuneToInventory(){
		//добавляем рунку в инвентарь
		guiController.use.AddLootToInventory(_item);
	}

	/**
	 * проверка есть ли место для рунки
	 */
	public bool checkInventorySpace (item.LOOT_TYPE type){
		// Returns true at the first slot that is either filled with an item of the same type as
		// this scroll or opened. An empty inventory list gives false.
		for( int i= 0;i < gameState.Instance.inventory_spells.Count; i++){
			if(gameState.Instance.inventory_spells[i].state == btn_baseLoot.STATE.filled && gameState.Instance.inventory_spells[i]._item.type == _item.type){
				return true;
			}else if(gameState.Instance.inventory_spells[i].state == btn_baseLoot.STATE.opened){
				return true;
			}
		}
		return false;
	}

	
	/// <summary>
	/// Collects the nameIDs of scroll-type loot, picks one uniformly, and builds a fresh item_loot
	/// from that entry's fields rather than returning the shared entry. It needs at least one
	/// scroll entry, and it also sets spellSprite's icon.
	/// </summary>
	private item_loot randomLoot(Dictionary<string, item_loot> temp){
		List<string> lootArray = new List<string>();
		
		foreach (item_loot _loot in temp.Values) {
			if(_loot.loot_type == item.LOOT_TYPE.scroll ){
				lootArray.Add(_loot.nameID);
			}
		}
		string randKey = lootArray[UnityEngine.Random.Range(0,lootArray.Count)];
		item_loot tempItem = res.items_loot[randKey];
		
		item_loot _item = new item_loot(tempItem.nameID, tempItem.sprID, tempItem.descriptionID, tempItem.quantity.ToString(), tempItem.type.ToString(),tempItem.isCastable, tempItem.salvageCost, tempItem.salvage_type.ToString(), tempItem.loot_type.ToString(), tempItem.durability, tempItem.damageValue);
		
		spellSprite.spriteId = spellSprite.GetSpriteIdByName(tempItem.sprID);
		
		return _item;
	}
}
