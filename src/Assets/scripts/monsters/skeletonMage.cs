/*
 * Turns the skeleton mage into a healer and ranged caster. ini rolls its hp and attack from
 * dungeon depth. Each makeMove then starts Attack_Ranged, which heals one wounded active mob if
 * there is one; otherwise it may skip the turn, or else casts a halved bolt at the hero or the
 * hero's pet. isThrowing stops overlapping runs of Attack_Ranged and is cleared on each exit path.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class skeletonMage : monster {
	
	/// <summary>
	/// True while an Attack_Ranged run is in progress; a run started meanwhile returns at once.
	/// </summary>
	private bool isThrowing;
	
	public IEnumerator healAnim(Vector3 pPos)
    {
		isAnimating = true;
    	gameObject.animation[prefixID + "_Attack"].speed = 4f;
        gameObject.animation.Play(prefixID + "_Attack");
     
        yield return new WaitForSeconds(gameObject.animation[prefixID + "_Attack"].length / 4);
        
        gameObject.animation.Play(prefixID + "_Idle");
		isAnimating = false;
    }
	
	 public override void ini(int cellID)
    {
        monsterEvent += new monsterDelegate(nullEvent);
        GameObject statSprite = (GameObject)Instantiate(dungeonGenerator.use.enemyStatsPrefab, new Vector3(0, 0, 0), Quaternion.identity);
        statSprite.name = "enemyStats";
        statSprite.transform.parent = gameObject.transform;
        statSprite.transform.localPosition = new Vector3(33, -28, 0);
        statSprite.transform.position = new Vector3(statSprite.transform.position.x, statSprite.transform.position.y, -8);
        hpSprite = statSprite.GetComponent<tk2dSprite>();
        hpT = transform.Find("enemyStats/hText").GetComponent<tk2dTextMesh>();
        aT = transform.Find("enemyStats/attack").GetComponent<tk2dTextMesh>();
        iconCrown = transform.Find("enemyStats/mobType").GetComponent<tk2dSprite>();
        mStats = statSprite.transform;
        Messenger.AddListener<TARGET, GameObject>("switchTarget", switchTarget);


        // Multipliers for the random roll: x scales the lower bound and y the upper; both grow
        // with depth, y faster.
        Vector2 hp = new Vector2(.5f, 1.25f);
        Vector2 at = new Vector2(.5f, 1f);

        hp += new Vector2(gameState.Instance.tempDungeonNum / 50, gameState.Instance.tempDungeonNum / 10);
        at += new Vector2(gameState.Instance.tempDungeonNum / 150, gameState.Instance.tempDungeonNum / 50);

        gameObject.tag = "enemy";
		
        use = this;
        this.cellID = cellID;
        int hpVal = Mathf.FloorToInt(baseHP + gameState.Instance.tempDungeonNum * 0.1f);
        // Example with baseHP 10 at depth 0: hpVal is 10 and the bounds are ceil(5) = 5 and
        // floor(12.5) = 12; Unity's integer Random.Range excludes the upper bound, so the result
        // is 5 to 11.
        hpVal = UnityEngine.Random.Range(Mathf.CeilToInt(hpVal * hp.x), Mathf.FloorToInt(hpVal * hp.y));

        int atVal = Mathf.FloorToInt(_at + gameState.Instance.tempDungeonNum * 0.1f);

        if(isBoss){
			iconCrown.spriteId = iconCrown.GetSpriteIdByName("icon_boss");
			// Bosses get the crown icon and six times the rolled hp.
			hpVal*=6;
		}
		
        this.hp = hpVal;
        cashedHP = this.hp;
        // Rolled attack is floored and kept within 1 to 8 at any depth.
        atVal = Mathf.Clamp(Mathf.FloorToInt(UnityEngine.Random.Range(atVal * at.x, atVal * at.y)), 1, 8);
        _at = atVal;
        cashedAT = _at;
        baseAttack = cashedAT;
        aT.text = attRate.ToString();
        aT.Commit();

        temp_pos = transform.position;
        selfTransform = transform;
		
		// Mushrooms deal no damage: all three attack fields are zeroed after the roll.
		if(monsterName==MONSTERNAME.mushroom)
		{
			this._at = 0;
			this.cashedAT = 0;
			this.baseAttack = 0;
		}
    }
	
	public override void makeMove(){
        base.makeMove();
        if (this != null)
        {
            // Attacks only when the mage's arena flag matches the dungeon's: both off with the
            // object active, or both on.
            if (!isArena && !dungeonManager.use.isArena && gameObject.active)
                StartCoroutine(Attack_Ranged());
            else if (isArena && dungeonManager.use.isArena)
                StartCoroutine(Attack_Ranged());
        }
    }
	
	
	public IEnumerator Attack_Ranged(){
		
		if(isFreezed || isThrowing )
			yield break;
		
		hero playerHero = gameState.Instance.hScript;
		
		int damage = attRate;
		
		isThrowing = true;
		
		// Only the first damaged mob found is healed, by attRate, and the turn ends there without
		// an attack; the clamp keeps hp between 1 and cashedHP.
		foreach(monster m in dungeonManager.use.activeMobs.Values)
		{
			if(m!=null && m.hp< m.cashedHP)
			{
				Vector3 pos = m.gameObject.transform.position;
				StartCoroutine(healAnim(m.gameObject.transform.position));
				yield return new WaitForSeconds(.1f);
				m.hp += damage;
				m.hp = Mathf.Clamp(m.hp, 1, m.cashedHP);
				Instantiate(res.fxs["fx_hp"], new Vector3(pos.x,pos.y,-9), Quaternion.identity);
				
				yield return new WaitForSeconds(.8f);
				isThrowing = false;
				
				yield break;
			}
		}
		
		// Range(0,101) yields 0 to 100, so 35 of 101 rolls skip the attack.
		if(UnityEngine.Random.Range(0, 101)<35)
		{
			isThrowing = false;
			yield break;
		}
		
		
		if(target == TARGET.hero)
		{
			Vector3 pPos = playerHero.selfTransform.position;
			
			// Bolt damage is half of attRate rounded up, before the hero's reduction: attRate 5
			// gives 3.
			damage= battleManager.use.calculateDamageToHero(Mathf.CeilToInt(damage/2f));
			// With a pet outside the arena, the pet takes the damage and the number shows at its
			// position.
			if (!gameState.Instance.hScript.hasPet || isArena)
            	dungeonManager.use.heartAmount -= damage;
			else
			{
				gameState.Instance.hScript.pet.hp-=damage;
				pPos = gameState.Instance.hScript.pet.selfTransform.position;
			}
			
	        gameState.Instance.StartCoroutine(guiController.use.showDamage( new Vector3(pPos.x, pPos.y-40, pPos.z),  damage));
	
	        StartCoroutine(attackAnimationHandle(pPos));
	        yield return new WaitForSeconds(.1f);
			
			dungeonGenerator.use.StartCoroutine(soundManager.Instance.playSound(res.music["cast"]));
			
			GameObject tempGameObj = (GameObject)Instantiate(res.tempObjects["mageSkeletonBolt"], gameObject.transform.position, Quaternion.identity);
	        dungeonManager.use.StartCoroutine(tween.use.throwAmmo(tempGameObj.transform, pPos, 1000));
		}
		yield return new WaitForSeconds(.8f);
		isThrowing = false;
		
	}
	
	 public override IEnumerator attackAnimationHandle (Vector3 pPos)
    {
		isAnimating = true;
    	gameObject.animation[prefixID + "_Attack"].speed = 4f;
        gameObject.animation.Play(prefixID + "_Attack");
		
        StartCoroutine(dungeonManager.use.performFx(new Vector3(pPos.x, pPos.y - 15, -8), "spell&attack_anims", classAttackFxID, 2.4f, .1f, true));
        yield return new WaitForSeconds(gameObject.animation[prefixID + "_Attack"].length / 4);
        
        gameObject.animation.Play(prefixID + "_Idle");
		isAnimating = false;
    }
}
