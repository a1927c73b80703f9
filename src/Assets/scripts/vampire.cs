/*
 * Vampire hero whose attacks feed three skills. Attack and AttackBack compute sword damage,
 * redirect the hit to any golemStone among the active mobs, then apply damage and roll
 * lifeDrainAbility (skill 1 heal), undeadSympathy (skill 2 weakening of non-undead) and batman
 * (skill 3 percentage hit on every active mob). Attack also rolls critical hits and misses;
 * AttackBack does neither. playPerish runs the death sequence and ends the game.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class vampire : hero {
	
	[SerializeField]
	private tk2dAnimatedSprite rodSprite;
	
	public override void Start (){
		
		rodSprite = transform.Find("torso/cloackUp/armLeft").GetComponent<tk2dAnimatedSprite>();
		
		animation[classPrefixID + "_Hurt"].speed = 6;
		animation[classPrefixID+"_Attack"].speed = 2.5f;
		
		AddSprites(gameObject);
		StartCoroutine( eyesAnimationHandler());	
	}
	
	public override void Awake (){
		base.Awake();
	}
	
	/// <summary>
	/// Plays the rod arm animation every 4 to 9 seconds, since integer Random.Range excludes 10.
	/// </summary>
	public IEnumerator coRodAnimationHandler(){
		while (true)
		{
			yield return new WaitForSeconds(UnityEngine.Random.Range(4,10));
			rodSprite.Play();
		}
	}
	
	public override IEnumerator Attack (monster enemy){
		// attacking makes an overlapping call return at once.
		if (attacking)
            yield break;

        attacking = true;
        attackStepsMade++;
		monster tempMonster =  enemy;
		
		// Example: swordAmount 10 with skill value 30 gives floor(10 - 3) = 7 against undead when
		// the chance roll succeeds.
		int totalDamage = 0;
        // skill 2 changes damage to undead 
        if (enemy.mType == monster.MONSTERTYPE.undead && UnityEngine.Random.Range(0, 101)
                < gameState.Instance.playerHero.skills[skill2ID].chance)
            totalDamage = Mathf.FloorToInt(dungeonManager.use.swordAmount - dungeonManager.use.swordAmount *
            (gameState.Instance.playerHero.skills[skill2ID].val * 0.01f));
        else totalDamage = dungeonManager.use.swordAmount;
		
		// Black knights take half, rounded up: 7 becomes 4.
		if(enemy.monsterName==monster.MONSTERNAME.black_knight)
			totalDamage = Mathf.CeilToInt(totalDamage/2f);
		
		// Any golemStone on the field takes the hit instead of the chosen enemy; tempMonster keeps
		// the original for the miss text, the spirit dodge and the shield effect check.
		foreach(monster m in dungeonManager.use.activeMobs.Values)
			if(m.monsterName==monster.MONSTERNAME.golemStone)
			{
				enemy = m;
				break;
			}
			
		
		Vector3 mPos = enemy.transform.position;
		
		// critical attack
        totalDamage = criticalHit(totalDamage, enemy);
		
		moveEventWrapper();
		StartCoroutine( PlayAnim(ANIMTYPE._Attack)); 
		
		// The animation has already started, so a miss still plays the swing but deals no damage.
		if(checkMiss())
		{
			StartCoroutine(guiController.use.showTextSplash(tempMonster.transform.position, "Missed"));
			yield break;
		}
		
		// Spirits dodge when the 0 to 100 roll is over 65, which is 35 of 101 outcomes.
		if(tempMonster.monsterName==monster.MONSTERNAME.spirit && UnityEngine.Random.Range(0, 101)>65)
		{
			StartCoroutine(guiController.use.showTextSplash(tempMonster.transform.position, "Missed"));
			yield break;
		}
		
		weaponWrapper(enemy);
        enemy.hp -= totalDamage;
		
		// The holy shield appears only when the hit was redirected to a golem.
		if(tempMonster.monsterName!=monster.MONSTERNAME.golemStone && enemy.monsterName==monster.MONSTERNAME.golemStone)
			Instantiate(res.fxs["holyShield"], new Vector3(mPos.x, mPos.y, -9), Quaternion.identity);
		
		StartCoroutine(guiController.use.showDamage(mPos, totalDamage));
		
		StartCoroutine(lifeDrainAbility(mPos, enemy));
		undeadSympathy(enemy);
		batman();
		
		yield return new WaitForSeconds(.5f);
	}
	
	public override IEnumerator AttackBack (monster enemy){
		if(enemy==null)
			yield break;
		
		monster tempMonster = enemy;
		int totalDamage = 0;
		
		moveEventWrapper();
		
		// skill 2 changes damage to undead 
        if (enemy.mType == monster.MONSTERTYPE.undead && UnityEngine.Random.Range(0, 101)
                < gameState.Instance.playerHero.skills[skill2ID].chance)
            totalDamage = Mathf.FloorToInt(dungeonManager.use.swordAmount - dungeonManager.use.swordAmount *
            (gameState.Instance.playerHero.skills[skill2ID].val * 0.01f));
        else totalDamage = dungeonManager.use.swordAmount;
		
		if(enemy.monsterName==monster.MONSTERNAME.black_knight)
			totalDamage = Mathf.CeilToInt(totalDamage/2f);
		
		foreach(monster m in dungeonManager.use.activeMobs.Values)
			if(m.monsterName==monster.MONSTERNAME.golemStone)
			{
				enemy = m;
				break;
			}
			
		Vector3 mPos = enemy.transform.position;
		StartCoroutine(attackAnimationHandle(mPos));
		
		// AttackBack has no miss or critical roll; damage lands 0.1 s after the attack animation
		// starts.
		yield return new WaitForSeconds(.1f);
		
		enemy.hp -= totalDamage;
		
		undeadSympathy(enemy);
		batman();
		StartCoroutine(lifeDrainAbility(mPos, enemy));
		StartCoroutine(guiController.use.showDamage(mPos, totalDamage));
		
		if(tempMonster.monsterName!=monster.MONSTERNAME.golemStone && enemy.monsterName==monster.MONSTERNAME.golemStone)
			Instantiate(res.fxs["holyShield"], new Vector3(mPos.x, mPos.y, -9), Quaternion.identity);
	}
	
	// skill 3 bonus damage to all
	private void batman(){
		
		// skill fail
		float percentChance = gameState.Instance.playerHero.skills[skill3ID].chance;
        // The skill succeeds when chance is at least the 0 to 100 roll.
        if (percentChance < UnityEngine.Random.Range(0, 101))
            return;
		
		foreach(monster m in dungeonManager.use.activeMobs.Values)
		{
			// Damage is a share of each mob's current hp, rounded up: hp 20 with value 25 loses 5.
			int totalDamage = Mathf.CeilToInt(m.hp*(gameState.Instance.playerHero.skills[skill3ID].val * 0.01f));
			m.hp -= totalDamage;
			
			Instantiate(res.fxs["batSwarm"], new Vector3(m.transform.position.x, m.transform.position.y, -9), Quaternion.identity);
			StartCoroutine(guiController.use.showDamage(m.transform.position, totalDamage));
		}
	}
	
	// skill 2 weakens enemies that are not undead
	private void undeadSympathy(monster m){
		
		// skill fail
		float percentChance = gameState.Instance.playerHero.skills[skill2ID].chance;
        // Only non-undead mobs not yet weakened are affected, so the debuff is applied once per
        // mob.
        if (percentChance < UnityEngine.Random.Range(0, 101) || m.mType == monster.MONSTERTYPE.undead || m.isWeaken)
            return;
		
		m.isWeaken = true;
		// attRate 6 with value 50 adds floor(3) = 3 to attackDebufs.
		int attackDebuf = Mathf.FloorToInt(m.attRate*(gameState.Instance.playerHero.skills[skill2ID].val * .01f));
		m.attackDebufs += attackDebuf;
		
		StartCoroutine(guiController.use.showTextSplash(m.transform.position, "Undead sympathy"));
		
		Instantiate(res.fxs["undeadSympathy"], new Vector3(m.transform.position.x, m.transform.position.y, -9), Quaternion.identity);
	}
	
	// skill 1 heal from enemy
	public IEnumerator lifeDrainAbility(Vector3 pos, monster m){
		// skill fail
		float percentChance = gameState.Instance.playerHero.skills[skill1ID].chance;
		
		// This roll uses System.Random over 0 to 99, unlike the 0 to 100 Unity rolls of the other
		// skills.
		System.Random rnd = new System.Random();
		float indexNumber = (float)rnd.Next(0, 100);
		
        if (percentChance < indexNumber || m.mType == monster.MONSTERTYPE.undead)
            yield break;
		
		StartCoroutine(guiController.use.showTextSplash(m.transform.position, "Blood drain"));
		
		// Example: skill value 2 at depth 20 heals 2 + round(3) = 5; the depth part never exceeds
		// the monster's baseHP.
		int drainedHearts= Mathf.CeilToInt(gameState.Instance.playerHero.skills[skill1ID].val) 
		+Mathf.RoundToInt(Mathf.Clamp(gameState.Instance.tempDungeonNum*0.15f, 0, m.baseHP));
		
		dungeonManager.use.heartAmount += drainedHearts;
		Instantiate(res.fxs["bloodDrain"], new Vector3(pos.x, pos.y, -9), Quaternion.identity);
		
		// Three bubble effects on layer 12 are spawned at the hit and given the hero's position.
		for (int i = 0; i < 3; i++)
		{
			GameObject fx = (GameObject)Instantiate(dungeonManager.use.fxAnimPrefab, pos, Quaternion.identity);
			fx.AddComponent<lifeDrainBuble>();
			fx.layer = 12;
			fx.GetComponent<lifeDrainBuble>().heroPos = selfTransform.position;
		}
		yield return new WaitForSeconds(1f);
		// The heart gain is shown only after a one-second pause, though heartAmount has already
		// risen.
		guiController.use.createLootInfo(drainedHearts, "hearts", selfTransform.position,  "+ ");
		yield return null;
	}
	
	protected override IEnumerator playPerish() {
     	// perished keeps the death sequence from running twice.
     	if (perished)
            yield break;

        perished = true;
		eyeSprite.spriteId = eyeSprite.GetSpriteIdByName(eyeClosed);
		
		Messenger.Broadcast<bool>("gamePaused", true);		
        yield return new WaitForSeconds(animation.clip.length/2.5f);
       
        dungeonManager.use.poofEffectPool.Spawn(new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, -8), Quaternion.identity);
         dungeonGenerator.use.StartCoroutine(soundManager.Instance.playSound(res.music["Pfuh"]));
        Instantiate(dungeonGenerator.use.ashPrefab, new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z-5), Quaternion.identity);

        // The vampire's object is pushed 999 along z and the black background is moved and faded
        // in, then GameOver is called 2 seconds later.
        gameObject.transform.position += new Vector3(0, 0, 999);
		
        playerManager.use.heroObj.transform.position -= new Vector3(0, 0, 34);
        dungeonManager.use.blackBg.transform.position += new Vector3(0, 0, 15);
        StartCoroutine(tween.use.alpha(dungeonManager.use.blackBg, 0f, 1, 0.8f));

        yield return new WaitForSeconds(2);

        dungeonManager.use.GameOver();
        yield return null;
    }
	
	public override IEnumerator hitAnimationHandle() {
		isAnimating = true;
        // Plays hurt at 4x, overriding the 6x set in Start, and waits one sped-up play.
        animation[classPrefixID + "_Hurt"].speed = 4f;
        animation.Play(classPrefixID + "_Hurt");
        StartCoroutine(blink(new Color(0.7f, 0.7f, 0.7f, 1), .1f));
        yield return new WaitForSeconds(animation[classPrefixID + "_Hurt"].length / 4);
        
        animation.CrossFade(classPrefixID + "_Idle");
        isAnimating = false;
        yield return null;
	}
	
	public override IEnumerator attackAnimationHandle(Vector3 slashPos) {
		isAnimating = true;

        // Same timing for the attack clip: 4x here replaces the 2.5x set in Start.
        animation[classPrefixID + "_Attack"].speed = 4f;
        animation.Play(classPrefixID + "_Attack");
		StartCoroutine(dungeonManager.use.performFx(new Vector3(slashPos.x, slashPos.y - 15, -8), "spell&attack_anims", classAttackFxID, 2.4f, .1f, true));
		
        yield return new WaitForSeconds(animation[classPrefixID + "_Attack"].length / 4);
        
        animation.CrossFade(classPrefixID + "_Idle");

       isAnimating = false;
       yield return null;
	}
	
}
