/*
 * Black knight attack coroutine. It ignores the call while frozen or already attacking. Damage
 * starts from attRate and goes through the battle manager's reduction and the player's shield
 * check. It lands on the hero's pet if there is one, otherwise on the heart amount. A spirit
 * shield target loses one life instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class black_knight : monster 
{
	
	public black_knight()
	{
		
	}
	
	#region overrides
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
		
		PlayAnim(ANIMTYPE._Attack);
		
		// In the arena the hero branch is always taken, whatever the current target.
		if(target == TARGET.hero || isArena)
		{			
			// A dodge ends the coroutine before any damage, effect, sound or damage text.
			if(checkAssassinDodge())
				yield break;
			
			damage = battleManager.use.calculateDamageToHero(damage);
			damage = checkPlayerShield(damage);
			
			if(!gameState.Instance.hScript.hasPet) {
				dungeonManager.use.heartAmount -= damage;
			} else {
				gameState.Instance.hScript.pet.hp -= damage;	
				// The pet takes the hit, so the effects and damage text move to the pet's
				// position.
				pPos = gameState.Instance.hScript.pet.selfTransform.position;
			}
		}
		else if(target == TARGET.shield && !isArena)
		{
			spirit_shield shield = targetPrefab.GetComponent<spirit_shield>();
			pPos = shield.transform.position;
			
			gameState.Instance.StartCoroutine(attackAnimationHandle(pPos));
			shield.lives--;
			
			Instantiate(res.fxs["holyShield"], new Vector3(pPos.x, pPos.y, -9f), Quaternion.identity);
		}		
		
		gameState.Instance.StartCoroutine(dungeonManager.use.performFx(new Vector3(pPos.x, pPos.y - 15f, -8f), "spell&attack_anims", classAttackFxID, 0.1f));
		gameState.Instance.StartCoroutine(soundManager.Instance.playSound(res.music[attackSound[Random.Range(0, attackSound.Length)]]));
										
		// The damage number appears 40 units below the struck position.
		battleManager.use.StartCoroutine(guiController.use.showDamage(new Vector3(pPos.x, pPos.y - 40f, pPos.z), damage));
		yield return new WaitForSeconds(0.5f);
	}
	#endregion
}
