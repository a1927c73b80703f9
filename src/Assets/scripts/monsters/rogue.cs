/*
 * Gives the rogue an extra strike. OnEnable subscribes backStab to monsterEvent; backStab plays
 * the attack animation, waits 0.1 s, then subtracts attRate, passed through calculateDamageToHero,
 * from the player's hearts and shows the number.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class rogue : monster {
	
	public override void Awake (){
		base.Awake();
	}
	
	public IEnumerator backStab(){
		
		hero playerHero = playerManager.use.heroObj.GetComponent<hero>();
        Vector3 pPos =  playerHero.selfTransform.position;
		
		int damage = attRate;
		
        StartCoroutine(attackAnimationHandle(pPos));
        yield return new WaitForSeconds(.1f);
		
		
		
		damage= battleManager.use.calculateDamageToHero(damage);
        battleManager.use.StartCoroutine(guiController.use.showDamage(new Vector3(pPos.x, pPos.y-40, pPos.z), damage));
		dungeonManager.use.heartAmount-=damage;
	}
	
	public override void OnEnable (){
		base.OnEnable();
		monsterEvent += new monsterDelegate(backStab);
	}
}
