/*
 * Runs melee exchanges between the hero and a monster through two routines guarded by the shared
 * isAttack flag. attackPerform hands each strike to the hero's and monster's Attack coroutines and
 * decides who strikes first from dungeonManager's initiativeChance, while performAttack applies
 * damage itself to dungeonManager's heartAmount and mob.hp using the hero's initiative.
 * calculateDamageToHero lets subscribers to attackEvent add to incoming damage.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;


public delegate int attackDelegate (int val);

public class battleManager : MonoBehaviour {
	public static battleManager use;
	public bool isAttack;
	public bool attackWithoutStrikeBack;

	public tk2dSlicedSprite bgSplash;
	public Color bgCol;
	public Color attackCol;

    public event attackDelegate attackEvent;

	void Awake(){ use = this; }


	bool playerFirstHit(){
		System.Random r = new System.Random();
		int ran_num = r.Next(0, 100);
		// Example: with initiativeChance 30 the 0 to 99 roll wins the first hit 30% of the time; a
		// first-strike hero always wins.
		if(ran_num < dungeonManager.use.initiativeChance || gameState.Instance.hScript.isFirstStrike) return true;
		else return false;
	}

	bool checkEnemyHealth(monster mob){
		if(mob.hp <= 0)
			return false;
		return true;
	}


	public IEnumerator attackPerform(monster mob){
		// isAttack blocks overlapping battles; it is cleared at the end of this routine.
		if(isAttack) yield break;
		isAttack = true;

		// A strike-back-free attack hits once and consumes the flag.
		if(attackWithoutStrikeBack){
			gameState.Instance.hScript.attacking = false;
			mob.meleeAttacked = true;
			yield return StartCoroutine(gameState.Instance.hScript.Attack(mob)); 
			use.attackWithoutStrikeBack = false;
		}else if(playerFirstHit()){
            gameState.Instance.hScript.attacking = false;
			mob.meleeAttacked = true;
			yield return StartCoroutine(gameState.Instance.hScript.Attack(mob)); 
			if(checkEnemyHealth(mob))
				yield return StartCoroutine(mob.Attack());

		}else if(checkEnemyHealth(mob)){
			yield return StartCoroutine(mob.Attack());
			if (mob != null)
            {
                mob.meleeAttacked = true;
                yield return StartCoroutine(gameState.Instance.hScript.Attack(mob));
            }
		}

		yield return new WaitForSeconds(0.15f);
		mob.attemps ++;
        isAttack = false;
        gameState.Instance.hScript.attacking = false;
        mob.isAttacking = false;
        mob.meleeAttacked = false;
		yield return 0;
	}

	public IEnumerator returnAttackBool(){
		yield return new WaitForSeconds(1.3f);
		isAttack = false;
	}

    public int calculateDamageToHero(int val)
    {
        // Adds the event's result to the base damage, e.g. 5 plus a handler returning 2 gives 7;
        // with several handlers only the last one's return value is used.
        val += attackEvent(val);
        return val;
    }
	public IEnumerator performAttack(monster mob){

		// Ignored while another attack or a rune is in progress; pPos and mPos are captured once,
		// so animations aim at the positions at battle start.
		if(isAttack || runes.use.isUsingRune) yield break;
        if (mob == null) yield break;
		isAttack = true;
		Vector3 pPos = playerManager.use.heroObj.transform.position;
		Vector3 mPos = mob.transform.position;
		if(mob.hp <= 0){
			isAttack = false;
			yield break;
		}

		// Roll is 0 to 100; the monster goes first only when it exceeds the hero's initiative,
		// e.g. initiative 40 with a roll of 41 or more, and never while isFirstStrike is set.
		int firstAttack_chance = UnityEngine.Random.Range(0, 101);
        if (firstAttack_chance > gameState.Instance.hScript.initiative && !gameState.Instance.hScript.isFirstStrike)
        {
			// Flash the background to attackCol, then fade it to 0.8 alpha and back to bgCol as
			// the monster hits.
			StartCoroutine(tween.use.colorChange(bgSplash,attackCol,0.05f));
			yield return new WaitForSeconds(0.05f);
			StartCoroutine(tween.use.alpha(bgSplash,0.8f,0.1f));
			StartCoroutine(tween.use.colorChange(bgSplash,bgCol,0.1f));

			
			
            mob.StartCoroutine(mob.attackAnimationHandle(pPos));
			yield return new WaitForSeconds(0.1f);
			StartCoroutine(guiController.use.showDamage(new Vector3(pPos.x, pPos.y - 40, pPos.z), mob.attRate));
            dungeonManager.use.heartAmount -= mob.attRate;

            yield return new WaitForSeconds(0.6f);

            // player attack
            playerManager.use.StartCoroutine(gameState.Instance.hScript.attackAnimationHandle(mPos));
			yield return new WaitForSeconds(0.1f);
            mob.hp -= dungeonManager.use.swordAmount;

			StartCoroutine(guiController.use.showDamage(mPos,  dungeonManager.use.swordAmount));
            yield return new WaitForSeconds(0.6f);

            // The mob may be destroyed during the waits.
            if (mob == null) { isAttack = false; yield break; }

        }
        else
        {
            if (gameState.Instance.hScript.isFirstStrike)
            {
                // First strike is used up by one battle.
                gameState.Instance.hScript.isFirstStrike = false;
            }
			// player attack
			
			
            playerManager.use.StartCoroutine(gameState.Instance.hScript.attackAnimationHandle(mPos));
			yield return new WaitForSeconds(0.1f);
            mob.hp -= dungeonManager.use.swordAmount;

            StartCoroutine(guiController.use.showDamage(mPos, dungeonManager.use.swordAmount));

            yield return new WaitForSeconds(0.6f);
	
		
            // Monster strikes back only if it survived the hero's hit.
            if (mob.hp > 0)
            {
                
				StartCoroutine(tween.use.colorChange(bgSplash,attackCol,0.05f));
				yield return new WaitForSeconds(0.05f);
				StartCoroutine(tween.use.alpha(bgSplash,0.8f,0.1f));
				StartCoroutine(tween.use.colorChange(bgSplash,bgCol,0.1f));

                //monster attack
               
                mob.StartCoroutine(mob.attackAnimationHandle(pPos));
				yield return new WaitForSeconds(0.1f);
                dungeonManager.use.heartAmount -= mob.attRate;
                StartCoroutine(guiController.use.showDamage(new Vector3(pPos.x, pPos.y - 40, pPos.z), mob.attRate));
                yield return new WaitForSeconds(0.6f);
            }
        }

        

		yield return new WaitForSeconds(0.1f);
		
		isAttack = false;


	}

}
