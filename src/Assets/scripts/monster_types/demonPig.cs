/*
 * Demon pig death sequence. It adds loot, then waits until animation, splash and blink are all
 * finished before announcing the death. If it was last hit in melee, it explodes and deals its
 * attRate to the hero's heart amount. It then frees its tile, updates the kill counters, spawns
 * the poof and ash, removes itself from the active mobs and drops its key if it carries one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class demonPig : monster {

	public demonPig()
	{
		
	}
	
	#region overriding
	public override IEnumerator DestroySelf()
	{
		// isPerished makes repeated calls do nothing, so loot and counters are applied once.
		if(isPerished)
			yield break;

		isPerished = true;
		AddLoot();
		
		// Each loop yields one frame at a time until its flag clears.
		while(isAnimating)
			yield return 0;
			
		while(splashing)
			yield return 0;
		
		while(isBlinking)
			yield return 0;
		
		Messenger.Broadcast<MONSTERTYPE>("h_monsterDeadEvent", mType);

		// The fire burst only happens when meleeAttacked is set, and its damage ignores the shield
		// and the pet.
		if(meleeAttacked) {
			Instantiate(res.fxs["fx_fireAOE"], new Vector3(transform.position.x, transform.position.y, -9f), Quaternion.identity);
			int totalDamage = attRate;
			
			dungeonManager.use.heartAmount -= totalDamage;
			
			guiController.use.StartCoroutine(guiController.use.showDamage(gameState.Instance.hScript.transform.position,  totalDamage));
		}
		
		battleManager.use.isAttack = false;
		
		// The tile becomes passable again and is returned to the player manager's open tiles.
		parentTile.canPass =  true;
		parentTile.filled = false;
		playerManager.use.openTilesList.Add(parentTile);
		parentTile._contains = cellTile.CONTAINS.nothing;
		foreach(cellTile _c in blockedArea) {_c.deblockedFunc();}
		if(weaponType == WEAPONTYPE.ranged)
			parentTile.passibleHandler();
		
		// Arena kills and dungeon kills are counted separately.
		if(!dungeonManager.use.isArena) {dungeonManager.use.killedEnemies++;}
		else {dungeonManager.use.arenaKilled++;}
		
		gameState.Instance.monstersKilled++;
		gameState.Instance.monstersKilledNum++;
		int n = 0;
		
		while(n < markPrefabs.Count) {
			dungeonManager.use.StartCoroutine(tween.use.ScaleObject(markPrefabs[n], 0f, 0.1f, tween.OBJSTATE.Destroy));
			n++;
		}
			
		dungeonManager.use.poofEffectPool.Spawn(new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, -8f), Quaternion.identity);
		
		dungeonGenerator.use.StartCoroutine(soundManager.Instance.playSound(res.music["Pfuh"]));			
		// Ash depth depends on the tile row, for example row 10 gives z = 74.
		Instantiate(dungeonGenerator.use.ashPrefab, new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 75f - parentTile.row * 0.1f), Quaternion.identity);		
		dungeonManager.use.activeMobs.Remove(parentTile.id);
		
		// The remaining-mob check runs only outside the arena.
		if(!isArena)
			dungeonManager.use.checkMobs();
		
		if(hasKey) {
			dungeonManager.use.createKey(transform.position);	
		}
		
		// The game object is destroyed last, after all the state that refers to it has been
		// updated.
		Destroy(gameObject);
	}
	#endregion
}
