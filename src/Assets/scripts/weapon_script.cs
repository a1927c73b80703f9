/*
 * A weapon pickup that swaps with the weapon already held. Start picks a random weapon item if
 * none was assigned, then IniWeaponType sets the sprite from the item's nameID. A click, guarded
 * by isClicked, counts a loot, plays the glow and an anvil sound, and hands its item to the
 * inventory. With no weapon held, the pickup then leaves its tile. Otherwise it takes the held
 * weapon in its place, redraws and becomes clickable again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class weapon_script : baseObject {
	
	public item_loot _item;

	private static Dictionary<string, int> rq;
	public void Start(){
		if(_item == null)
			_item = randomLoot(res.items_loot);
		IniWeaponType();
	}

	public void IniWeaponType(){
		string nameID = _item.nameID;
		// A nameID other than these four leaves the current sprite unchanged.
		switch (nameID) {
			case "sword":
				selfSprite.spriteId = selfSprite.GetSpriteIdByName("weapon_sword");
			break;
			case "axe":
				selfSprite.spriteId = selfSprite.GetSpriteIdByName("weapon_axe");
			break;
			case "hammer":
				selfSprite.spriteId = selfSprite.GetSpriteIdByName("weapon_hammer");
			break;
			case "dagger":
				selfSprite.spriteId = selfSprite.GetSpriteIdByName("weapon_dagger");
			break;
		}
	}
	
	public override void  OnEnable (){
		base.OnEnable ();
		StartCoroutine(animHandle());
	}

	/**
	 * метод, вызываемый при нажатии на объект
	 */
	public override IEnumerator clicked (){
		// Blocks repeat clicks while the glow and the swap run.
		if(isClicked)yield break;

		if(!isClicked) isClicked=true;
		yield return 0;
		gameState.Instance.looterNum++;
		yield return StartCoroutine(animClickGlow());
		
		
		StartCoroutine(soundManager.Instance.playSound(res.music["anvil1"]));
		
		
		if(gameState.Instance._itemWeapon==null){
			AddToInventory();
			parentTile._contains = cellTile.CONTAINS.nothing;
			parentTile.filled = false;	
			parentTile.consumable = false;
			playerManager.use.openTilesList.Add(parentTile);
			Destroy(this.gameObject);
		}else{
			// The held weapon is read before AddToInventory runs, so the tile can show it
			// afterwards.
			item_loot tempItem = gameState.Instance._itemWeapon;
			AddToInventory();
			_item = tempItem;
			IniWeaponType();
			// Clearing the flag lets the player click again to swap back.
			isClicked=false;
		}
		
	}
	/// <summary>
	/// Like the scroll version, but it filters weapon-type loot and leaves the sprite to
	/// IniWeaponType. It needs at least one weapon entry to pick from.
	/// </summary>
	private item_loot randomLoot(Dictionary<string, item_loot> temp){
		List<string> lootArray = new List<string>();
		
		foreach (item_loot _loot in temp.Values) {
			if(_loot.loot_type == item.LOOT_TYPE.weapon ){
				lootArray.Add(_loot.nameID);
			}
		}
		string randKey = lootArray[UnityEngine.Random.Range(0,lootArray.Count)];
		item_loot tempItem = res.items_loot[randKey];
		
		item_loot _item = new item_loot(tempItem.nameID, tempItem.sprID, tempItem.descriptionID, tempItem.quantity.ToString(), tempItem.type.ToString(),tempItem.isCastable, tempItem.salvageCost, tempItem.salvage_type.ToString(), tempItem.loot_type.ToString(), tempItem.durability, tempItem.damageValue);
		
		return _item;
	}
	
	void AddToInventory (){
		guiController.use.AddLootToInventory(_item);
	}
}
