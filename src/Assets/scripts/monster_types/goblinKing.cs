/*
 * Goblin king boss. When it acts, it lowers the player's mood by 2 and gives +2 attack buff to
 * every non-elite, non-boss mob. On death it takes that +2 back, raises mood by 3 and drops the
 * usual items. AddLoot awards coins scaled by the dungeon number plus one artifact the player does
 * not own yet. When the artifact is granted, a notification appears and an event named after the
 * artifact type is broadcast.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class goblinKing : monster
{
	public goblinKing()
	{
		
	}
	
	#region overriding
	public override void monsterActions()
	{
		guiController.use.createLootInfo(2, "badMood", gameObject.transform.position, "- ");
		gameState.Instance.moodButton.moodVal -= 2;
		
		foreach(monster m in dungeonManager.use.allMobs) {
			// Elites and bosses are skipped, and the same filter is used when the buff is removed
			// on death.
			if(m != null && !m.isElite && !m.isBoss)
				m.attackBuffs += 2;
		}
		
		foreach(monster m in dungeonManager.use.activeMobs.Values) {
			Instantiate(res.fxs["fx_berseker"], new Vector3(m.transform.position.x, m.transform.position.y, -7f), Quaternion.identity);
		}
	}

    private item_loot randomLoot(Dictionary<string, item_loot> temp)
	{ 
		List<string> list = new List<string>();
		
		foreach(item_loot l in temp.Values) {
			// Only artifacts whose name is not yet a key in questObjects_loot are candidates, so
			// the Add in AddLoot never meets a duplicate key.
			if(l.loot_type == item_loot.LOOT_TYPE.artifact && !gameState.Instance.questObjects_loot.ContainsKey(l.nameID))
				list.Add(l.nameID);
		}
		
		// Null means no artifact is left to grant.
		if(list.Count == 0)
			return null;
		
		string randomKey = list[Random.Range(0, list.Count)];
		// The data is read from res.items_loot by key, not from the passed dictionary, and a new
		// item_loot is built from its fields.
		item_loot _data = res.items_loot[randomKey];
		item_loot _add = new item_loot(_data.nameID, _data.sprID, _data.descriptionID, 
			_data.quantity.ToString(), _data.type.ToString(), _data.isCastable,_data.salvageCost,_data.salvage_type.ToString(),
				_data.loot_type.ToString(), _data.durability, _data.damageValue);
		
		return _add;
    }
	
	public override void AddLoot()
	{
		// At dungeon number 4 this gives 5 * 4 = 20 coins.
		int amount = 5 * Mathf.RoundToInt(gameState.Instance.tempDungeonNum);
		
		dungeonGenerator.use.StartCoroutine(soundManager.Instance.playSound(res.music["coins_1"])); 
		
		guiController.use.createCurrencyInformer(amount, "coins");
		guiController.use.createLootInfo(amount, "coins", gameObject.transform.position, "+ ");

		item_loot _item = randomLoot(res.items_loot);
		if(_item != null) {
			gameState.Instance.questObjects_loot.Add(_item.nameID, _item);
			
			GameObject _messageSprite = Instantiate(res.menus["notifyMenu_messageWithSprite"], new Vector3(320f, 480f, -5), Quaternion.identity) as GameObject;
			_messageSprite.GetComponent<motifyMenu_messageSprite>().SetMessageSprite(_item.descriptionID, dungeonManager.use.sprDatas[6], _item.sprID);
		
			// Only lantern, compass and treasure map artifacts broadcast an event, each under its
			// type name.
			if(_item.type == item_loot.TYPE.lantern_type)			
				Messenger.CoBroadcast("lantern_type");			
			else if(_item.type == item_loot.TYPE.compas_type)			
				Messenger.CoBroadcast("compas_type");			
			else if(_item.type == item_loot.TYPE.treasureMap_type)		
				Messenger.CoBroadcast("treasureMap_type");
		}
	}
	
	public override IEnumerator DestroySelf()
	{
		if(isPerished)
			yield break;

		isPerished = true;
		
		// The key and the buff removal happen before the waits, so they take effect even while
		// death animations are still running.
		if(hasKey) {
			dungeonManager.use.createKey(transform.position);	
		}
		
		foreach(monster m in dungeonManager.use.allMobs) {
		 	if(m != null && !m.isElite && !m.isBoss)
				m.attackBuffs -= 2;
		}
		
		guiController.use.createLootInfo(3, "mood", gameObject.transform.position, "+ ");
		gameState.Instance.moodButton.moodVal += 3;
		
		while(isAnimating)
			yield return 0;
			
		while(splashing)
			yield return 0;
		
		while(isBlinking)
			yield return 0;
		
		Messenger.Broadcast<MONSTERTYPE>("h_monsterDeadEvent", mType);

		// Loot is added after the death broadcast, unlike the demon pig, which adds it first.
		AddLoot();
		battleManager.use.isAttack = false;
		
		parentTile.canPass =  true;
		parentTile.filled = false;
		parentTile._contains = cellTile.CONTAINS.nothing;
		foreach(cellTile _c in blockedArea) {_c.deblockedFunc();}
		
		// One extra coin is shown on top of the coins from AddLoot.
		int coinAmount = 1;		
		
		guiController.use.createCurrencyInformer(coinAmount, "coins");
		guiController.use.createLootInfo(coinAmount, "coins", gameObject.transform.position, "+ ");
		
		// This always counts a dungeon kill and calls checkMobs, with no arena branch.
		dungeonManager.use.killedEnemies++;
		gameState.Instance.monstersKilled++;
		gameState.Instance.monstersKilledNum++;
		
		int i = 0;
		
		while(i < markPrefabs.Count) {
			dungeonManager.use.StartCoroutine(tween.use.ScaleObject(markPrefabs[i], 0f, 0.1f, tween.OBJSTATE.Destroy));
			i++;
		}
			
		dungeonManager.use.poofEffectPool.Spawn(new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, -8f), Quaternion.identity);
		
		Instantiate(dungeonGenerator.use.ashPrefab, new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 75f - parentTile.row * 0.1f), Quaternion.identity);
		
		dungeonManager.use.activeMobs.Remove(parentTile.id);
		dungeonManager.use.checkMobs();

		// Each goblin king death adds 1 to the goblin boss achievement progress.
		achieveState.Instance.updateAchieve(1, 1f, "grp.slayGoblinBoss");
		
		Destroy(gameObject);
	}
	#endregion
}
