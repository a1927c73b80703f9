/*
 * Evil mushroom that shifts its sprite up and its stats panel down on start. Each time it acts, it
 * poisons the hero and heals every living monster by an amount that grows with the dungeon number.
 */
using UnityEngine;


public class evilMushroom : monster
{
	public evilMushroom()
	{
		
	}
	
	public override void Start()
	{
		base.Start();		
		// The sprite moves up 10 units and the stats panel moves down 20 units, on top of the base
		// placement.
		selfTransform.localPosition += new Vector3(0f, 10f, 0f);
		mStats.localPosition -= new Vector3(0f, 20f, 0f);
	}
	
	public override void monsterActions()
	{
		base.monsterActions();
		gameState.Instance.hScript.isPoisoned = true;
		
		Vector2 mod = new Vector2(0.5f, 1.25f);
		mod += new Vector2(gameState.Instance.tempDungeonNum/50, gameState.Instance.tempDungeonNum/25);
		// With dungeon number 20, the base amount is floor(1 + 2) = 3, before it is scaled by
		// mod.y.
		int amount = Mathf.FloorToInt(1 + gameState.Instance.tempDungeonNum * 0.1f);
    	amount = Mathf.FloorToInt(amount * mod.y);
		
		// Healing covers all mobs, while the heal effect is spawned only over the active ones.
		foreach(monster b in dungeonManager.use.allMobs) {
			if(b != null)
				b.hp += amount;
		}
		
		foreach(monster m in dungeonManager.use.activeMobs.Values) {
			if(m != null)
				Instantiate(res.fxs["fx_hp"], new Vector3(m.selfTransform.position.x, m.selfTransform.position.y, -9f), Quaternion.identity);
		}			
	}
}
