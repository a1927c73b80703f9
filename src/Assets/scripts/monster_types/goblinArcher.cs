/*
 * Goblin archer monster. After each move, it may throw an axe at the hero through Attack_Ranged,
 * which is guarded by its own isThrowing flag, separately from melee. ini builds the enemy stats
 * panel, caches its sprite and text references and subscribes to target switches. It rolls hit
 * points and attack scaled by the dungeon number, with bosses getting six times the hit points.
 * Attack is the standard melee strike with pet and shield handling.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class goblinArcher : monster
{
	/// <summary>
	/// Set while a ranged throw is in progress. It is cleared on a dodge and after the final wait,
	/// so a new throw cannot start until then.
	/// </summary>
	private bool isThrowing;
	
	public goblinArcher()
	{
		
	}
	
	public override void makeMove()
	{
		base.makeMove();
		// Unity's overloaded null check skips the rest if the object was destroyed during the base
		// move.
		if(this != null) {
			// Rolls 36 to 100 (65 of 101 outcomes) throw. Outside the arena the object must also
			// be active. In the arena both the monster's and the dungeon's arena flags must be
			// set.
			if(Random.Range(0, 101) > 35 && !isArena  && !dungeonManager.use.isArena && gameObject.active){
				StartCoroutine(Attack_Ranged());
			} else if(Random.Range(0, 101) > 35 && isArena  && dungeonManager.use.isArena){
				StartCoroutine(Attack_Ranged());
			}
		}
	}
	
	public override void ini(int cellID)
	{		
		// A no-op handler is registered on monsterEvent.
		monsterEvent += new monsterDelegate(nullEvent);
		
		GameObject stats = Instantiate(dungeonGenerator.use.enemyStatsPrefab, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
		stats.name = "enemyStats";
		stats.transform.parent = gameObject.transform;
		stats.transform.localPosition = new Vector3(33f, -28f, 0f);
		// The panel is placed in local space first, then its world depth is forced to -8.
		stats.transform.position = new Vector3(stats.transform.position.x, stats.transform.position.y, -8f);
		
		hpSprite = stats.GetComponent<tk2dSprite>();
		hpT = transform.Find("enemyStats/hText").GetComponent<tk2dTextMesh>();
		aT = transform.Find("enemyStats/attack").GetComponent<tk2dTextMesh>();
		iconCrown = transform.Find("enemyStats/mobType").GetComponent<tk2dSprite>();
		
		mStats = stats.transform;
		
		Messenger.AddListener<TARGET, GameObject>("switchTarget", switchTarget);
		
		Vector2 mod = new Vector2(0.5f, 1.25f);
		Vector2 atMod = new Vector2(0.5f, 1f);
		mod += new Vector2(gameState.Instance.tempDungeonNum/50, gameState.Instance.tempDungeonNum/10);
		atMod += new Vector2(gameState.Instance.tempDungeonNum/150, gameState.Instance.tempDungeonNum/50);

		gameObject.tag = "enemy";
		// The static monster.use is left pointing at the most recently initialised monster.
		monster.use = this;
		this.cellID = cellID;
			
		int hp = Mathf.FloorToInt(baseHP + gameState.Instance.tempDungeonNum * 0.1f);			
			// The integer Random.Range excludes its upper bound. With baseHP 10 at dungeon 0, the
			// range is (5, 12), giving 5 to 11.
			hp = Random.Range(Mathf.CeilToInt(hp * mod.x), Mathf.FloorToInt(hp * mod.y));
		
		int attackPoints = Mathf.FloorToInt(_at + gameState.Instance.tempDungeonNum * 0.1f);		
		if(isBoss)
		{
			iconCrown.spriteId = iconCrown.GetSpriteIdByName("icon_boss");
			// Bosses multiply the already rolled hit points by six.
			hp *= 6;
		}
		
    	this.hp = hp;
      	cashedHP = this.hp;
		
		// The float Random.Range includes both bounds. With _at 3 at dungeon 0, it rolls 1.5 to 3,
		// floored to 1 to 3, then clamped to 1 to 10.
		attackPoints = Mathf.Clamp(Mathf.FloorToInt(Random.Range(attackPoints * atMod.x, attackPoints * atMod.y)), 1, 10);
		
		_at = attackPoints;
    	cashedAT = _at;
		baseAttack = cashedAT;
		
		aT.text = attRate.ToString();
		aT.Commit();

		temp_pos = transform.position;
		
		selfTransform = transform;
		
		// Mushrooms have all attack values zeroed after the roll.
		if(monsterName == MONSTERNAME.mushroom) {
			_at = 0;
			cashedAT = 0;
			baseAttack = 0;
		}
	}
	
	public override IEnumerator Attack()
	{
		if(isFreezed)
			yield break;
		
		if(isAttacking)
			yield break;
		
		isAttacking = true;
		hero playerHero = gameState.Instance.hScript;
		
		Vector3 pPos = playerHero.selfTransform.position;
		int damage = attRate;
		
		// The attack animation plays only in the hero branch; the shield branch runs
		// attackAnimationHandle instead.
		if(target == TARGET.hero || isArena)
		{
			PlayAnim(ANIMTYPE._Attack);
			
			if(checkAssassinDodge())
				yield break;
			
			damage = battleManager.use.calculateDamageToHero(damage);
			damage = checkPlayerShield(damage);
			
			if(!gameState.Instance.hScript.hasPet) {
				dungeonManager.use.heartAmount -= damage;
			} else {
				gameState.Instance.hScript.pet.hp -= damage;	
				pPos = gameState.Instance.hScript.pet.selfTransform.position;
			}
		}
		else if(target == TARGET.shield && !isArena)
		{
			spirit_shield shield = targetPrefab.GetComponent<spirit_shield>();
			pPos = shield.transform.position;
			
			StartCoroutine(attackAnimationHandle(pPos));
			shield.lives--;
			
			Instantiate(res.fxs["holyShield"], new Vector3(pPos.x, pPos.y, -9f), Quaternion.identity);
		}		
		
		gameState.Instance.StartCoroutine(dungeonManager.use.performFx(new Vector3(pPos.x, pPos.y - 15f, -8f), "spell&attack_anims", classAttackFxID, 0.1f));
		gameState.Instance.StartCoroutine(soundManager.Instance.playSound(res.music[attackSound[Random.Range(0, attackSound.Length)]]));
										
		battleManager.use.StartCoroutine(guiController.use.showDamage(new Vector3(pPos.x, pPos.y - 40f, pPos.z), damage));
		yield return new WaitForSeconds(0.5f);
	}
	
	public IEnumerator Attack_Ranged()
	{
		// This returns without touching isThrowing, so a blocked call leaves a running throw
		// unaffected.
		if(isFreezed || isThrowing)
			yield break;
		
		hero playerHero = gameState.Instance.hScript;
		isThrowing = true;
		
		if(target == TARGET.hero)
		{
			Vector3 pPos = playerHero.selfTransform.position;
			int damage = attRate;
			
			PlayAnim(ANIMTYPE._Attack);
			
			if(checkAssassinDodge()) {
				isThrowing = false;
				yield break;
			}
			
			yield return new WaitForSeconds(0.1f);
			
			damage = battleManager.use.calculateDamageToHero(damage);
			damage = checkPlayerShield(damage);
			
			// In the arena the hero's heart amount takes the hit even when a pet exists.
			if(!gameState.Instance.hScript.hasPet || isArena) {
				dungeonManager.use.heartAmount -= damage;
			} else {
				gameState.Instance.hScript.pet.hp -= damage;	
				pPos = gameState.Instance.hScript.pet.selfTransform.position;
			}
			
			// Damage and its text are applied before the axe projectile is spawned and tweened
			// toward the target at speed 1000.
			gameState.Instance.StartCoroutine(guiController.use.showDamage(new Vector3(pPos.x, pPos.y - 40f, pPos.z), damage));
			
			
			GameObject projectile = Instantiate(res.tempObjects["goblinAxe"], gameObject.transform.position, Quaternion.identity) as GameObject;
			
			gameState.Instance.StartCoroutine(tween.use.throwAmmo(projectile.transform, pPos, 1000f));
			
			gameState.Instance.StartCoroutine(soundManager.Instance.playSound(res.music["axeThrow"]));
		}
		else if(target == TARGET.shield)
		{
			spirit_shield shield = targetPrefab.GetComponent<spirit_shield>();
			Vector3 pPos = shield.transform.position;
			
			shield.lives--;
			
			Instantiate(res.fxs["holyShield"], new Vector3(pPos.x, pPos.y, -9f), Quaternion.identity);
		}
		
		// The throw stays locked for 0.5 seconds after the hit, including when the target is
		// neither hero nor shield.
		yield return new WaitForSeconds(0.5f);
		isThrowing = false;
	}
}
