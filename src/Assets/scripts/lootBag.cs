/*
 * Loot bag on a dungeon tile. It picks a random loot-type item unless one is already assigned. On
 * a click with a free inventory slot, it adds the item to the inventory, shows it, frees the tile
 * and removes itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class lootBag : baseObject {

	public item_loot _item;

	public void Start(){
		if(_item != null) return;
		List<item_loot> lootArray = new List<item_loot>();
		foreach (item_loot _loot in res.items_loot.Values)
			if(_loot.loot_type == item.LOOT_TYPE.loot) lootArray.Add(_loot);
		// Random.Range with ints excludes the max, so the index is 0 to Count-1; with no loot-type
		// item, index 0 of the empty list throws.
		_item = lootArray[Random.Range(0, lootArray.Count)];
	}

	public override void OnEnable (){
		base.OnEnable ();
		StartCoroutine(animHandle());
	}

	public override IEnumerator clicked (){
		if(isClicked) yield break;
		if(!checkInventorySpace()){
			StartCoroutine(tween.use.ShowTextBlinked("Not enough space",new Vector3(320,240,1),1));
			yield break;
		}
		// Set only after the space check, so a refused click can be retried.
		isClicked = true;
		gameState.Instance.looterNum++;
		yield return StartCoroutine(animClickGlow());

		// The sound is started on dungeonGenerator because this object is destroyed below.
		dungeonGenerator.use.StartCoroutine(soundManager.Instance.playSound(res.music["scroll"]));
		guiController.use.AddLootToInventory(_item);
		gameState.Instance.StartCoroutine(gameState.Instance.showObject(_item, gameObject.transform.position));

		parentTile._contains = cellTile.CONTAINS.nothing;
		parentTile.filled = false;
		parentTile.consumable = false;
		playerManager.use.openTilesList.Add(parentTile);
		Destroy(this.gameObject);
	}

	bool checkInventorySpace (){
		foreach (inv_loot _l in gameState.Instance.inventory_loot)
			if(_l.state == btn_baseLoot.STATE.opened) return true;
		return false;
	}
}
