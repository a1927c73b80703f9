/*
 * Runs the brewer hero's attack. It starts from sword damage plus an optional beer-in-face bonus
 * taken from the heart amount, then applies black-knight halving, the golem redirect and the
 * critical and miss rolls. A surviving hit may then stun the original target. stun and
 * beerInFace_ability each roll against their own skill's chance. The animation handlers play the
 * hurt and attack clips with sound and effects.
 */
using UnityEngine;
using System.Collections;

public class hero_brewer : hero {

    #region built-in engine methods

    public override void Awake() {
        base.Awake();
    }

    public override void Start() {
        // The hurt speed of 6 set here is replaced by 3 whenever hitAnimationHandle runs.
        animation[classPrefixID + "_Hurt"].speed = 6;
        animation[classPrefixID + "_Attack"].speed = 2;
                
        AddSprites(gameObject);
    }
	#endregion

    #region abilities etc

    /// <summary>
    /// Triggers when the chance exceeds a roll from 0 to 100, so a chance of 30 passes on 0 to 29,
    /// 30 of 101 values. The stun coroutine runs on gameState.Instance, so its lifetime follows
    /// that object rather than this hero.
    /// </summary>
    private void stun(monster m, bool isAttack_back) {
        float c = gameState.Instance.playerHero.skills[skill2ID].chance;
        float ctest = UnityEngine.Random.Range(0, 101);

        if (c > ctest) {
            gameState.Instance.StartCoroutine(m.Stuned(3));
        }
    }

    /// <summary>
    /// Returns 0 when the roll is above the chance, so a chance of 30 triggers on 0 to 30.
    /// Otherwise the bonus is heartAmount times val percent, rounded up: 40 hearts at val 25 gives
    /// 10. The splash shows here, even if the attack later misses.
    /// </summary>
    private int beerInFace_ability(monster m) {
        float c = gameState.Instance.playerHero.skills[skill3ID].chance;
        float ctest = UnityEngine.Random.Range(0, 101);

        if (c < ctest) {
            return 0;
        }

        float dmgToMonster = dungeonManager.use.heartAmount * (gameState.Instance.playerHero.skills[skill3ID].val * 0.01f);

        StartCoroutine(guiController.use.showTextSplash(m.transform.position, "BEERINFACE!"));

        return Mathf.CeilToInt(dmgToMonster);        
    }

    public override IEnumerator Attack(monster enemy) {
        if (attacking) {
            yield break;
        }

        attacking = true;
        attackStepsMade++;
        monster tempMonster = enemy;

        // The bonus is added before halving and the critical hit, so both scale it too.
        int totalDamage = dungeonManager.use.swordAmount + beerInFace_ability(enemy);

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

        totalDamage = criticalHit(totalDamage, enemy);

        moveEventWrapper();

        StartCoroutine(PlayAnim(ANIMTYPE._Attack));

        if (tempMonster.monsterName == monster.MONSTERNAME.spirit && Random.Range(0, 101) > 65) {
            StartCoroutine(guiController.use.showTextSplash(tempMonster.transform.position, "Missed"));
            yield break;
        }//if

        if (checkMiss()) {
            StartCoroutine(guiController.use.showTextSplash(tempMonster.transform.position, "Missed"));
            yield break;
        } else {
            weaponWrapper(enemy);
            enemy.hp -= totalDamage;

            if (tempMonster.monsterName != monster.MONSTERNAME.golemStone && enemy.monsterName == monster.MONSTERNAME.golemStone) {
                Instantiate(res.fxs["holyShield"], new Vector3(mPos.x, mPos.y, -9f), Quaternion.identity);
            }

            StartCoroutine(guiController.use.showDamage(mPos, totalDamage));
            
            // The stun targets the original monster, but only if the struck enemy, which may be a
            // golem, still has hp left.
            if (enemy.hp > 0) {
                stun(tempMonster, false);
            }
        }

        yield return new WaitForSeconds(0.5f);
    }

    #endregion

    #region Visual item handling - SPRITES/ANIMATIONS

    public override IEnumerator hitAnimationHandle() {
        isAnimating = true;
        animation[classPrefixID + "_Hurt"].speed = 3;
        animation.Play(classPrefixID + "_Hurt");
        
        StartCoroutine(blink(new Color(0.7f, 0.7f, 0.7f, 1), 0.1f));

        if (gameState.Instance.hp <= 0) {
            isAnimating = false;
            yield break;
        }
        
        yield return new WaitForSeconds(animation[classPrefixID + "_Hurt"].length / 3);
        
        gameState.Instance.StartCoroutine(soundManager.Instance.playSound(res.music[hitSoundIDS[Random.Range(0, hitSoundIDS.Length)]]));
        
        animation.CrossFade(classPrefixID + "_Idle");
        isAnimating = false;
        

        yield return 0;
    }

    /// <summary>
    /// At speed 3 one playback takes length / 3, but the wait is length / 2. A 1.2 s clip plays in
    /// 0.4 s while the wait lasts 0.6 s. Here the hp check comes before the sound.
    /// </summary>
    public override IEnumerator attackAnimationHandle(Vector3 slashPos) {
        isAnimating = true;

        animation[classPrefixID + "_Attack"].speed = 3;
        animation.Play(classPrefixID + "_Attack");

        if (gameState.Instance.hp <= 0) {
            isAnimating = false;
            yield break;
        }

        gameState.Instance.StartCoroutine(soundManager.Instance.playSound(res.music[attackSound[Random.Range(0, attackSound.Length)]]));

        StartCoroutine(dungeonManager.use.performFx(new Vector3(slashPos.x, slashPos.y - 15, -8), "spell&attack_anims", classAttackFxID, 0.1f));

        yield return new WaitForSeconds(animation[classPrefixID + "_Attack"].length / 2);

        animation.CrossFade(classPrefixID + "_Idle");

        isAnimating = false;

        yield return 0;
    }

    #endregion
}
