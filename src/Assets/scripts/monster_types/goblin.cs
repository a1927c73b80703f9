/*
 * Goblin melee monster. Attack works like the standard monster attack, but damage is attRate plus
 * a possible double strike bonus before reduction. Attack_double is a separate coroutine for a
 * two-step strike. It waits between its steps, hits the heart amount directly and then triggers
 * the hero's AttackBack.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class goblin : monster
{		
	public goblin()
	{
		
	}
	
	public override void Start()
	{
		base.Start();
	}
	
	public override IEnumerator Attack()
	{
		if(isFreezed)
			yield break;
		
		if(isAttacking)
			yield break;
		
		isAttacking = true;
		hero playerHero = gameState.Instance.hScript;
		
		// If neither branch applies, damage stays 1 and the effects and text appear near the
		// origin.
		Vector3 pPos = new Vector3(0f, 0f, 0f);
		int damage = 1;

		PlayAnim(ANIMTYPE._Attack);
				
		if(target == TARGET.hero || isArena)
		{			
			if(checkAssassinDodge())
				yield break;
			
			pPos = playerHero.selfTransform.position;
			// With attRate 4, a double strike makes 8 before the battle manager's reduction.
			damage = attRate + doubleStrike();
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
			
			shield.lives--;			
			Instantiate(res.fxs["holyShield"], new Vector3(pPos.x, pPos.y, -9f), Quaternion.identity);
		}		
		
		gameState.Instance.StartCoroutine(dungeonManager.use.performFx(new Vector3(pPos.x, pPos.y - 15f, -8f), "spell&attack_anims", classAttackFxID, 0.1f));
		gameState.Instance.StartCoroutine(soundManager.Instance.playSound(res.music[attackSound[Random.Range(0, attackSound.Length)]]));
										
		battleManager.use.StartCoroutine(guiController.use.showDamage(new Vector3(pPos.x, pPos.y - 40f, pPos.z), damage));
		yield return new WaitForSeconds(0.5f);
	}
	
	private int doubleStrike()
	{
		// Rolls 0 to 10 trigger it, which is 11 of 101 outcomes. The bonus equals attRate, so the
		// raw damage doubles.
		int temp = Random.Range(0, 101);
		
		if(temp > 10)
			return 0;

		gameState.Instance.StartCoroutine(guiController.use.showTextSplash(transform.position, "Double Strike"));
		return attRate;
	}
	
	
	/// <summary>
	/// Unlike Attack, this coroutine has no isAttacking guard and no arena branch. It skips the
	/// shield and pet checks, so the full reduced damage always reaches the heart amount.
	/// </summary>
	public IEnumerator Attack_double()
	{
		if(isFreezed)
			yield break;
		
		hero playerHero = gameState.Instance.hScript;
		
		if(target == TARGET.hero) {
			Vector3 pPos = playerHero.selfTransform.position;
			int damage = attRate;
			
			StartCoroutine(attackAnimationHandle(pPos));
			
			// The 0.1 second wait lets the attack animation start before the damage number shows.
			yield return new WaitForSeconds(0.1f);			
			damage = battleManager.use.calculateDamageToHero(damage);
			
			battleManager.use.StartCoroutine(guiController.use.showDamage(new Vector3(pPos.x, pPos.y - 40f, pPos.z), damage));			
			dungeonManager.use.heartAmount -= damage;
			
			yield return new WaitForSeconds(0.3f);
			
			// After the strike the hero answers with AttackBack, in both branches.
			battleManager.use.StartCoroutine(playerHero.AttackBack(this));
		}
		else if(target == TARGET.shield) {
			spirit_shield shield = targetPrefab.GetComponent<spirit_shield>();
			Vector3 pPos = shield.transform.position;
			
			StartCoroutine(attackAnimationHandle(pPos));
			
			shield.lives--;
			Instantiate(res.fxs["holyShield"], new Vector3(pPos.x, pPos.y, -9f), Quaternion.identity);
			
			battleManager.use.StartCoroutine(playerHero.AttackBack(this));
		}
	}
}
