/*
 * Alchemist hero class that tunes its hurt and attack animation speeds on start and may add one
 * attack buff to the dungeon through a skill chance roll. Attack resolves one melee hit. Damage
 * comes from the dungeon's sword amount, is halved against a black knight and passes through the
 * critical hit check. The hit is redirected to the first active stone golem if one exists. The two
 * animation coroutines raise isAnimating while their clip plays and lower it when they end.
 */
using UnityEngine;
using System.Collections;

public class alchemist : hero
{
	public alchemist()
	{
		
	}
	
	public override void Awake()
	{
		base.Awake();
	}
	
	public override void Start()
	{
		animation[classPrefixID + "_Hurt"].speed = 3f;
		animation[classPrefixID + "_Attack"].speed = 2f;
		
		AddSprites(gameObject);
		
		if(dungeonManager.use != null)
			AddBuff();
	}
	
	public void AddBuff()
	{
		// Random.Range(0, 101) yields 0 to 100 inclusive, so a skill chance of 30 adds the buff on
		// rolls 0 to 30, which is 31 of the 101 outcomes.
		if(gameState.Instance.playerHero.skills[gameState.Instance.hScript.skill1ID].chance < Random.Range(0, 101))
			return;
		
		dungeonManager.use.atBufs++;
	}
	
	public override IEnumerator Attack(monster enemy)
	{
		if(attacking)
			yield break;
		
		attacking = true;
		attackStepsMade++;
		
		// attackedMonster keeps the clicked target after enemy may be swapped for a golem, so miss
		// text, the spirit check and the shield effect refer to the original monster.
		monster attackedMonster = enemy;
		int totalDamage = dungeonManager.use.swordAmount;
		
		// Rounds up, so a sword amount of 5 becomes 3. The check uses the clicked monster, before
		// any golem redirection.
		if(enemy.monsterName == monster.MONSTERNAME.black_knight)
			totalDamage = Mathf.CeilToInt(totalDamage / 2f);
		
		// Any stone golem among the active mobs absorbs the hit in place of the chosen enemy; only
		// the first one found is used.
		foreach(monster m in dungeonManager.use.activeMobs.Values) {
			if(m.monsterName == monster.MONSTERNAME.golemStone) {
				enemy = m;
				break;
			}
		}
		
		Vector3 mPos = enemy.transform.position;
		totalDamage = criticalHit(totalDamage, enemy);
		
		moveEventWrapper();
		StartCoroutine(PlayAnim(ANIMTYPE._Attack));
		
		// Against a spirit, rolls 66 to 100 miss, which is 35 of 101 outcomes. This is checked
		// before the general miss roll.
		if(attackedMonster.monsterName == monster.MONSTERNAME.spirit && Random.Range(0, 101) > 65) {
			StartCoroutine(guiController.use.showTextSplash(attackedMonster.transform.position, "Missed"));
			yield break;
		}
		
		if(checkMiss()) {
			StartCoroutine(guiController.use.showTextSplash(attackedMonster.transform.position, "Missed"));
			yield break;
		}
		
		weaponWrapper(enemy);
		enemy.hp -= totalDamage;
		
		// The shield effect marks a hit that a golem took on another monster's behalf.
		if(attackedMonster.monsterName != monster.MONSTERNAME.golemStone && enemy.monsterName == monster.MONSTERNAME.golemStone)
			Instantiate(res.fxs["holyShield"], new Vector3(mPos.x, mPos.y, -9f), Quaternion.identity);
		
		StartCoroutine(guiController.use.showDamage(mPos, totalDamage));
		yield return new WaitForSeconds(0.5f);
	}
	
	public override IEnumerator hitAnimationHandle()
	{
		isAnimating = true;
		
		animation[classPrefixID + "_Hurt"].speed = 3f;
		animation.Play(classPrefixID + "_Hurt");
		StartCoroutine(blink(new Color(0.7f, 0.7f, 0.7f, 1f), 0.1f));
		
		// When the player is dead, the coroutine stops before the sound and the return to idle, so
		// the hurt clip is left playing.
		if(gameState.Instance.hp <= 0) {
			isAnimating = false;
			yield break;
		}
		
		// The hurt clip runs at speed 3, so length / 3 is roughly its real playback time.
		yield return new WaitForSeconds(animation[classPrefixID + "_Hurt"].length / 3f);
		
		gameState.Instance.StartCoroutine(soundManager.Instance.playSound(res.music[hitSoundIDS[Random.Range(0, hitSoundIDS.Length)]]));
		animation.CrossFade(classPrefixID + "_Idle");
		
		isAnimating = false;
		yield return 0;
	}
	
	public override IEnumerator attackAnimationHandle(Vector3 slashPos)
	{
		isAnimating = true;
		
		animation[classPrefixID + "_Attack"].speed = 3f;
		animation.Play(classPrefixID + "_Attack");
		
		if(gameState.Instance.hp <= 0) {
			isAnimating = false;
			yield break;
		}
		
		gameState.Instance.StartCoroutine(soundManager.Instance.playSound(res.music[attackSound[Random.Range(0, attackSound.Length)]]));
		// The slash effect is placed 15 units below the target at depth -8.
		StartCoroutine(dungeonManager.use.performFx(new Vector3(slashPos.x, slashPos.y - 15f, -8f), "spell&attack_anims", classAttackFxID, 0.1f));
		
		yield return new WaitForSeconds(animation[classPrefixID + "_Attack"].length / 2f);
		
		animation.CrossFade(classPrefixID + "_Idle");
		
		isAnimating = false;
		yield return 0;
	}
}
