/*
 * Makes the ogre an enemy that boosts other monsters and drops artifact loot. monsterActions
 * lowers the player's mood by 2, adds 2 to attackBuffs of every non-null monster in allMobs that
 * is neither elite nor boss, and spawns a berserk effect on each active mob. DestroySelf takes
 * that +2 back from the same set and gives back 3 mood. It then waits for the animation flags,
 * drops coins and possibly one artifact through AddLoot, frees its tile and destroys itself.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class ogre : monster {
	
	
	public override void monsterActions(){		
		
		guiController.use.createLootInfo(2, "badMood", gameObject.transform.position, "- ");
		gameState.Instance.moodButton.moodVal-=2; 
		
		
		foreach(monster m in dungeonManager.use.allMobs)
		{
			if(m!=null && !m.isElite && !m.isBoss)
				m.attackBuffs+=2; 
		}
		
		foreach(monster m in dungeonManager.use.activeMobs.Values)
		{
			Instantiate(res.fxs["fx_berseker"], new Vector3(m.transform.position.x, m.transform.position.y, -7), Quaternion.identity);
		}
	}
	
	/// <summary>
	/// Picks one artifact the player has not yet collected, checked by nameID in questObjects_loot,
	/// and returns a new item_loot built from the res.items_loot entry; returns null when none
	/// remain.
	/// </summary>
	private item_loot randomLoot(Dictionary<string, item_loot>  temp){
		List<string> tempList = new List<string>();
		
		foreach(item_loot it in temp.Values)
			if(it.loot_type==item.LOOT_TYPE.artifact && !gameState.Instance.questObjects_loot.ContainsKey(it.nameID))
				tempList.Add(it.nameID);
		if(tempList.Count==0)
			return null;
		
		string[] tempName = tempList.ToArray();
		
		string rndItem = tempName[ UnityEngine.Random.Range(0,tempName.Length)];
		item_loot currtemp = res.items_loot[rndItem];
		
		item_loot i = new item_loot(currtemp.nameID, currtemp.sprID, currtemp.descriptionID, currtemp.quantity.ToString(),
														currtemp.type.ToString(), currtemp.isCastable, currtemp.salvageCost,
														currtemp.salvage_type.ToString(), currtemp.loot_type.ToString(), currtemp.durability, currtemp.damageValue);
		return i;
	}
	
	public override void AddLoot (){
		// Coins scale with dungeon depth: a tempDungeonNum of 3 gives 5*3 = 15.
		int coinAmount = 5*Mathf.RoundToInt(gameState.Instance.tempDungeonNum);
		
		dungeonGenerator.use.StartCoroutine(soundManager.Instance.playSound(res.music["coins_1"]));
		guiController.use.createCurrencyInformer (coinAmount, "coins");
		guiController.use.createLootInfo(coinAmount, "coins", gameObject.transform.position, "+ ");
		
		item_loot rndLoot = randomLoot(res.items_loot);
		if(rndLoot!=null)
		{
			// Recording the artifact here is what excludes it from later randomLoot picks;
			// Dictionary.Add would throw on a repeated nameID, which the filter in randomLoot
			// keeps out.
			gameState.Instance.questObjects_loot.Add(rndLoot.nameID, rndLoot);

			GameObject o = (GameObject)Instantiate(res.menus["notifyMenu_messageWithSprite"], new Vector3(320, 480, -5), Quaternion.identity);
			o.GetComponent<motifyMenu_messageSprite>().SetMessageSprite(rndLoot.descriptionID,  dungeonManager.use.sprDatas[6], rndLoot.sprID);	
			
			// Map-related artifact types are broadcast by name for listeners of those events.
			if(rndLoot.type==item_loot.TYPE.lantern_type)
				Messenger.CoBroadcast("lantern_type");
			else if(rndLoot.type==item_loot.TYPE.compas_type)
				Messenger.CoBroadcast("compas_type");
			else if(rndLoot.type==item_loot.TYPE.treasureMap_type)
				Messenger.CoBroadcast("treasureMap_type");
		} 		
 	}
	
	public override IEnumerator DestroySelf (){
		// isPerished makes repeat calls exit at once, so the buff removal, mood gain and loot
		// happen once per ogre.
		if (isPerished)
            yield break;
        isPerished = true;
        if (hasKey)
            dungeonManager.use.createKey(transform.position);
		
		foreach(monster m in dungeonManager.use.allMobs)
		{
			if(m!=null && !m.isElite && !m.isBoss)
				m.attackBuffs-=2; 
		}
		
		guiController.use.createLootInfo(3, "mood", gameObject.transform.position, "+ ");
		gameState.Instance.moodButton.moodVal+=3; 
				
        // Waiting for the animating, splashing and blinking flags to clear lets those effects
        // finish before the object is destroyed.
        while (isAnimating)
            yield return null;
        while (splashing)
            yield return null;
        while (isBlinking)
            yield return null;

        Messenger.Broadcast<MONSTERTYPE>("h_monsterDeadEvent", mType);
        AddLoot();

        //unblock battle
        battleManager.use.isAttack = false;
        parentTile.canPass = true;
        parentTile.filled = false;
        parentTile._contains = cellTile.CONTAINS.nothing;

        foreach (cellTile _c in blockedArea)
            _c.deblockedFunc();

        // loot monsters coins

		int coinAmount = 1;
		
        // A flat 1 coin on top of the depth-scaled coins from AddLoot.
        guiController.use.createCurrencyInformer(coinAmount, "coins");
		guiController.use.createLootInfo(coinAmount, "coins", gameObject.transform.position, "+ ");

        dungeonManager.use.killedEnemies++;
        gameState.Instance.monstersKilled++;
        gameState.Instance.monstersKilledNum++;
        for (int n = 0; n < markPrefabs.Count; n++)
            dungeonManager.use.StartCoroutine(tween.use.ScaleObject(markPrefabs[n], 0, .1f, tween.OBJSTATE.Destroy));
        dungeonManager.use.poofEffectPool.Spawn(new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, -8), Quaternion.identity);
        Instantiate(dungeonGenerator.use.ashPrefab, new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 75 - parentTile.row * .1f), Quaternion.identity);
        dungeonManager.use.activeMobs.Remove(parentTile.id);
        dungeonManager.use.checkMobs();
		
		achieveState.Instance.updateAchieve(1, 1f, "grp.slayOgreKingBoss");
		
		Destroy(gameObject);
	}
}
