/*
 * Runs the assassin hero's combat. Attack starts from sword damage, halves it against black
 * knights, moves the hit onto any stone golem on the field, then rolls a critical hit and miss
 * checks, and may chain into secondAttack for a second hit. Both attack coroutines share the
 * attacking flag with the base hero. Start sets the animation speeds that the hurt and attack
 * handlers reapply and wait on. playPerish runs a death sequence, once only, that pauses the game
 * and then ends it.
 */
using UnityEngine;
using System.Collections;

public class hero_assassin : hero {

    #region built-in engine methods

    public override void Awake() {
        base.Awake();
    }

    public override void OnEnable() {
        if (battleManager.use != null) {
        }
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
    /// Returns at once while attacking is set, so overlapping calls are dropped. A hit ends after a
    /// 0.5 s wait, but either miss path stops without that wait.
    /// </summary>
    public override IEnumerator Attack(monster enemy) {
        if (attacking) {
            yield break;
        }

        attacking = true;
        attackStepsMade++;
        // Keeps the clicked target, because enemy may be swapped for a golem below. Miss text, the
        // golem shield test and the second strike all use this original target.
        monster tempMonster = enemy;

        int totalDamage = dungeonManager.use.swordAmount;

        // Halving rounds up, so 7 damage becomes ceil(3.5) = 4. It tests the original target,
        // before any golem redirect.
        if (enemy.monsterName == monster.MONSTERNAME.black_knight) {
            totalDamage = Mathf.CeilToInt(totalDamage / 2f);
        }

        // The first stone golem found in activeMobs takes the hit instead of the chosen target,
        // and the critical roll below is made against it.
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

        // Random.Range with int bounds returns 0 to 100, so the values 66 to 100 miss a spirit: 35
        // of 101, about 35%.
        if (tempMonster.monsterName == monster.MONSTERNAME.spirit && Random.Range(0, 101) > 65) {
            StartCoroutine(guiController.use.showTextSplash(tempMonster.transform.position, "Missed"));            
            yield break;
        }//if

        if (checkMiss()) {
            StartCoroutine(guiController.use.showTextSplash(tempMonster.transform.position, "Missed"));
            yield break;
        } else {
            StartCoroutine(dungeonManager.use.performFx(new Vector3(mPos.x, mPos.y - 15, -8), "spell&attack_anims", classAttackFxID, 0.1f));

            weaponWrapper(enemy);

            enemy.hp -= totalDamage;

            // Shows the shield effect only when the hit was redirected onto a golem from a target
            // that was not a golem.
            if (tempMonster.monsterName != monster.MONSTERNAME.golemStone && enemy.monsterName == monster.MONSTERNAME.golemStone) {
                Instantiate(res.fxs["holyShield"], new Vector3(mPos.x, mPos.y, -9f), Quaternion.identity);
            }

            StartCoroutine(guiController.use.showDamage(mPos, totalDamage));

            System.Random rand = new System.Random();
            // Rolls 0 to 99, so a skill chance of 25 triggers on 0 to 24, exactly 25%. The
            // follow-up is skipped if the struck enemy is at 0 hp or below. The outer coroutine
            // waits for it before its own 0.5 s pause.
            int abil2_chance = rand.Next(0, 100);

            if (abil2_chance < gameState.Instance.playerHero.skills[skill2ID].chance && enemy.hp > 0) {
                yield return StartCoroutine(secondAttack(tempMonster));
            }
        }

        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Repeats Attack's damage steps against the original target. It has no checkMiss roll, no
    /// moveEventWrapper or weaponWrapper call and no attackStepsMade increment, so only the spirit
    /// roll can make it miss. The splash text appears before the null check.
    /// </summary>
    public IEnumerator secondAttack(monster enemy) {
        gameState.Instance.StartCoroutine(guiController.use.showTextSplash(gameState.Instance.hScript.selfTransform.position, "Double strike"));

        attacking = true;
        monster tempMonster = enemy;

        if (tempMonster == null) {
            yield break;
        }

        int totalDamage = dungeonManager.use.swordAmount;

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

        StartCoroutine(PlayAnim(ANIMTYPE._Attack));

        if (tempMonster.monsterName == monster.MONSTERNAME.spirit && Random.Range(0, 101) > 65) {
            StartCoroutine(guiController.use.showTextSplash(tempMonster.transform.position, "Missed"));
            yield break;
        }//if

        {
            StartCoroutine(dungeonManager.use.performFx(new Vector3(mPos.x, mPos.y - 15, -8), "spell&attack_anims", classAttackFxID, 0.1f));
            enemy.hp -= totalDamage;

            if (tempMonster.monsterName != monster.MONSTERNAME.golemStone && enemy.monsterName == monster.MONSTERNAME.golemStone) {
                Instantiate(res.fxs["holyShield"], new Vector3(mPos.x, mPos.y, -9f), Quaternion.identity);
            }

            StartCoroutine(guiController.use.showDamage(mPos, totalDamage));
        }

        yield return new WaitForSeconds(0.5f);
    }

    void paladinSkill(monster m) {
        if (m.mType == monster.MONSTERTYPE.undead) {
            print("undead");
        }
    }

    #endregion

    #region Visual item handling - SPRITES/ANIMATIONS

    /// <summary>
    /// The perished flag makes this run once. It broadcasts a pause and waits the current clip's
    /// length / 2.5, then plays the death clip. It moves the hero by -34 in z and the black
    /// background by +15 so their depth order changes. The background fades in over 0.8 s, and
    /// GameOver follows 2 s later.
    /// </summary>
    protected override IEnumerator playPerish() {
        if (perished) {
            yield break;
        }

        perished = true;
        if (eyeSprite != null) {
            eyeSprite.spriteId = eyeSprite.GetSpriteIdByName(eyeClosed);
        }

        Messenger.Broadcast("gamePaused", true);
        yield return new WaitForSeconds(animation.clip.length / 2.5f);
        
        PlayAnimInstant(ANIMTYPE._Perish);
        
        playerManager.use.heroObj.transform.position -= new Vector3(0, 0, 34);

        dungeonManager.use.blackBg.transform.position += new Vector3(0, 0, 15);
        StartCoroutine(tween.use.alpha(dungeonManager.use.blackBg, 0.0f, 1.0f, 0.8f));
        
        yield return new WaitForSeconds(2f);
        dungeonManager.use.GameOver();

        yield return 0;
    }

    /// <summary>
    /// At speed 4 the hurt clip plays in length / 4 seconds, so the wait covers one full playback
    /// before the hit sound and the idle crossfade. At 0 hp or below it skips both and leaves the
    /// hurt clip running.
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
    /// The attack sound plays before the hp check. CrossFadeQueued starts the idle fade only after
    /// the attack clip ends, and at speed 2 the length / 2 wait matches one playback.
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
