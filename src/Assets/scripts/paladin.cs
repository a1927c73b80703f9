/*
 * Runs the paladin hero. Attacks and counterattacks add a holy strike bonus against undead.
 * Killing an undead may add a crusader strike buff that lasts until the next attack step. At 0 hp,
 * the health check spends a resurrection stone or uses the one-time resurrection skill before
 * falling to the death sequence. attackStepsMade links the buff to Attack, and
 * gameState.Instance.ressurected links resurrection to playPerish.
 */
using UnityEngine;
using System.Collections;
#pragma warning disable 618
public class paladin : hero {

    /// <summary>
    /// Private, but set through the Unity inspector.
    /// </summary>
    [SerializeField]
    private GameObject shieldSpr;

    #region abilities etc
    /// <summary>
    /// Only undead kills count. With a chance of 30, rolls of 0 to 30 out of 0 to 100 start the
    /// buff.
    /// </summary>
    public override void monsterDead(monster.MONSTERTYPE mType) {
        if (mType != monster.MONSTERTYPE.undead) {
            return;
        }

        float c = gameState.Instance.playerHero.skills[skill2ID].chance;
        float ctest = Random.Range(0, 101);

        if (c < ctest) {
            return;
        }

        StartCoroutine(crusaderStrikeHandler());
    }

    void crusaderStrike() {
        StartCoroutine(crusaderStrikeHandler());
    }

    /// <summary>
    /// Adds skill2's val percent of sword damage to atBufs, so 20 sword damage at val 50 adds 10.
    /// It then polls each frame until Attack raises attackStepsMade past the count taken at the
    /// start, and removes the same amount. AttackBack does not raise the count, so the buff lasts
    /// through counterattacks. Several triggers stack, and each removes only its own share.
    /// </summary>
    IEnumerator crusaderStrikeHandler() {
        int step = attackStepsMade + 1;
        int dmg = Mathf.CeilToInt(dungeonManager.use.swordAmount * gameState.Instance.playerHero.skills[skill2ID].val * 0.01f);

        dungeonManager.use.atBufs += dmg;

        while (attackStepsMade < step) {
            yield return 0;
        }
        dungeonManager.use.atBufs -= dmg;
    }
    #endregion

    #region built-in engine methods

    public override void Awake() {
        base.Awake();
    }

    public override void OnEnable() {
    }

	public void test()
	{
		print ("DA");
	}
    public override void Start() {
        animation[classPrefixID + "_Hurt"].speed = 4;
        animation[classPrefixID + "_Attack"].speed = 2;
        
        AddSprites(gameObject);
        
        StartCoroutine(eyesAnimationHandler());
    }
	#endregion

    #region abilities etc
    /// <summary>
    /// Acts only at 0 hp or below. A second death after a resurrection goes straight to playPerish.
    /// Otherwise it sets the flag and restores heartAmount to val percent of tempHp, rounded up:
    /// val 30 of 80 gives 24.
    /// </summary>
    void ressurection() {
        if (gameState.Instance.hp > 0) return;

        if (gameState.Instance.ressurected) {
            StartCoroutine(playPerish());
            return;
        }

        gameState.Instance.ressurected = true;
        
        StartCoroutine(guiController.use.showTextSplash(transform.position, "Resurrected"));
        dungeonGenerator.use.StartCoroutine(soundManager.Instance.playSound(res.music["ressurection"]));
        Instantiate(res.fxs["ressurection"], new Vector3(selfTransform.position.x, selfTransform.position.y, -9), Quaternion.identity);

        float rez = Mathf.CeilToInt((gameState.Instance.playerHero.skills[skill3ID].val * 0.01f) * gameState.Instance.tempHp);
        dungeonManager.use.heartAmount = (int)rez;
    }

    /// <summary>
    /// If useItemIfExists returns true for a res_stone, revive runs instead of the resurrection
    /// skill.
    /// </summary>
    public override void checkHealth() {
        if (gameState.Instance.hp <= 0) {            
            if (guiController.use.useItemIfExists(item_loot.TYPE.res_stone)) {
                revive();
            } else {
                ressurection();
            }
        }//if
    }

    /// <summary>
    /// The bonus applies only against undead and is skill1's val percent of sword damage, rounded
    /// up: 20 at val 15 gives 3. The splash and effect appear at once, before any miss roll.
    /// </summary>
    private int holyStrike(monster enemy) {
        if (enemy.mType != monster.MONSTERTYPE.undead) {
            return 0;
        }

        float c = gameState.Instance.playerHero.skills[skill1ID].val * 0.01f;
        
        StartCoroutine(guiController.use.showTextSplash(enemy.transform.position, "Holy strike"));
        Instantiate(res.fxs["holyStrike"], new Vector3(enemy.transform.position.x, enemy.transform.position.y, -9), Quaternion.identity);
        
        return Mathf.CeilToInt(dungeonManager.use.swordAmount * c);
    }
    
    public override IEnumerator Attack(monster enemy) {
        if (attacking) {
            yield break;
        }

        attacking = true;
        attackStepsMade++;
        monster tempMonster = enemy;

        // The holy bonus is added before black-knight halving and the critical hit, so both scale
        // it.
        int totalDamage = dungeonManager.use.swordAmount + holyStrike(enemy);

        if (enemy.monsterName == monster.MONSTERNAME.black_knight) {
            totalDamage = Mathf.CeilToInt(totalDamage / 2f);
        }

        foreach (monster m in dungeonManager.use.activeMobs.Values) {
            if (m.monsterName == monster.MONSTERNAME.golemStone) {
                enemy = m;
                break;
            }
        }

        totalDamage = criticalHit(totalDamage, enemy);

        Vector3 mPos = enemy.transform.position;

        moveEventWrapper();
        StartCoroutine(PlayAnim(ANIMTYPE._Attack));

        if (tempMonster.monsterName == monster.MONSTERNAME.spirit && Random.Range(0, 101) > 65) {
            StartCoroutine(guiController.use.showTextSplash(tempMonster.transform.position, "Missed"));            
            yield break;
        }//if 
        // The slash effect plays before checkMiss, so it also shows on misses.
        StartCoroutine(dungeonManager.use.performFx(new Vector3(mPos.x, mPos.y - 15, -8), "spell&attack_anims", classAttackFxID, 0.1f));


        if (checkMiss()) {
            StartCoroutine(guiController.use.showTextSplash(tempMonster.transform.position, "Missed"));
            yield break;
        } else {
           
            weaponWrapper(enemy);
            
            enemy.hp -= totalDamage;

            if (tempMonster.monsterName != monster.MONSTERNAME.golemStone && enemy.monsterName == monster.MONSTERNAME.golemStone) {
                Instantiate(res.fxs["holyShield"], new Vector3(mPos.x, mPos.y, -9), Quaternion.identity);
            }
            
            StartCoroutine(guiController.use.showDamage(mPos, totalDamage));
        }

        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// A counterattack with no attacking guard, no miss rolls, no critical hit and no
    /// attackStepsMade increment. It plays the attack sound itself. It still halves damage against
    /// black knights, redirects to a golem and shows the shield effect. It ends without a closing
    /// wait.
    /// </summary>
    public override IEnumerator AttackBack(monster enemy) {
        if (enemy == null) {
            yield break;
        }

        monster tempMonster = enemy;

        moveEventWrapper();
        
        int totalDamage = dungeonManager.use.swordAmount + holyStrike(enemy);

        if (enemy.monsterName == monster.MONSTERNAME.black_knight) {
            totalDamage = Mathf.CeilToInt(totalDamage / 2f);
        }

        foreach (monster m in dungeonManager.use.activeMobs.Values) {
            if (m.monsterName == monster.MONSTERNAME.golemStone) {
                enemy = m;
                break;
            }
        }

        Vector3 mPos = enemy.transform.position;

        StartCoroutine(PlayAnim(ANIMTYPE._Attack));
        
        gameState.Instance.StartCoroutine(soundManager.Instance.playSound(res.music[attackSound[Random.Range(0, attackSound.Length)]]));
        
        enemy.hp -= totalDamage;

        if (tempMonster.monsterName != monster.MONSTERNAME.golemStone && enemy.monsterName == monster.MONSTERNAME.golemStone) {
            Instantiate(res.fxs["holyShield"], new Vector3(mPos.x, mPos.y, -9), Quaternion.identity);
        }
        
        StartCoroutine(guiController.use.showDamage(mPos, totalDamage));
    }

    void paladinSkill(monster m) {
        if (m.mType == monster.MONSTERTYPE.undead) {
            print("undead");
        }
    }
    #endregion

    #region Visual item handling - SPRITES/ANIMATIONS

    /// <summary>
    /// The perished flag limits this to one run. It broadcasts a pause, waits the current clip's
    /// length / 2.5 and plays the perish clip directly. It then shifts the hero and background
    /// depths, fades the background in over 0.8 s and calls GameOver after 2 s.
    /// </summary>
    protected override IEnumerator playPerish() {
        if (perished) {
            yield break;
        }

        perished = true;
        eyeSprite.spriteId = eyeSprite.GetSpriteIdByName(eyeClosed);

        Messenger.Broadcast("gamePaused", true);
        yield return new WaitForSeconds(animation.clip.length / 2.5f);
        
        animation.Play(classPrefixID + "_Perish");
        
        playerManager.use.heroObj.transform.position -= new Vector3(0, 0, 34);

        dungeonManager.use.blackBg.transform.position += new Vector3(0, 0, 15);
        StartCoroutine(tween.use.alpha(dungeonManager.use.blackBg, 0.0f, 1.0f, 0.8f));
        
        yield return new WaitForSeconds(2f);
        dungeonManager.use.GameOver();

        yield return 0;
    }

    /// <summary>
    /// Waits length / 4, one full playback at speed 4, before the hit sound and the idle crossfade.
    /// At 0 hp it returns early and leaves the hurt clip running.
    /// </summary>
    public override IEnumerator hitAnimationHandle() {
        isAnimating = true;
        animation[classPrefixID + "_Hurt"].speed = 4;
        animation.Play(classPrefixID + "_Hurt");
        
        StartCoroutine(blink(new Color(0.7f, 0.7f, 0.7f, 1), 0.1f));
        
        if (gameState.Instance.hp <= 0) {            
            isAnimating = false;
            yield break;
        }
        
        yield return new WaitForSeconds(animation[classPrefixID + "_Hurt"].length / 4);
        
        gameState.Instance.StartCoroutine(soundManager.Instance.playSound(res.music[hitSoundIDS[Random.Range(0, hitSoundIDS.Length)]]));
        
        animation.CrossFade(classPrefixID + "_Idle");
        isAnimating = false;

        yield return 0;
    }

    /// <summary>
    /// The sound plays before the hp check. The queued crossfade starts idle only after the attack
    /// clip ends, and the length / 2 wait matches one playback at speed 2.
    /// </summary>
    public override IEnumerator attackAnimationHandle(Vector3 slashPos) {
        isAnimating = true;

        animation[classPrefixID + "_Attack"].speed = 2;
        animation.Play(classPrefixID + "_Attack");

        gameState.Instance.StartCoroutine(soundManager.Instance.playSound(res.music[attackSound[Random.Range(0, attackSound.Length)]]));

        if (gameState.Instance.hp <= 0) {
            isAnimating = false;
            yield break;
        }

        StartCoroutine(dungeonManager.use.performFx(new Vector3(slashPos.x, slashPos.y - 15, -8), "spell&attack_anims", classAttackFxID, 0.1f));

        yield return new WaitForSeconds(animation[classPrefixID + "_Attack"].length / 2);

        animation.CrossFadeQueued(classPrefixID + "_Idle");
        isAnimating = false;
        

        yield return 0;
    }

    #endregion
}
