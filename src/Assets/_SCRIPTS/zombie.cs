/*
 * A monster whose attack plays its clip at 3x speed. When aimed at the hero, or in the arena, it
 * damages the hero or the hero's pet and may curse the hero. When aimed at a spirit_shield, it
 * removes one shield life instead. Awake and OnEnable only call the base.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class zombie : monster {
	public override void Awake()
	{
		base.Awake();
	}

	public override void OnEnable ()
	{
		base.OnEnable();
	}

    public override IEnumerator attackAnimationHandle(Vector3 pPos) {
        isAnimating = true;
        gameObject.animation[prefixID + "_Attack"].speed = 3f;
        gameObject.animation.Play(prefixID + "_Attack");
        StartCoroutine(dungeonManager.use.performFx(new Vector3(pPos.x, pPos.y - 15, -8), "spell&attack_anims", classAttackFxID, 0.1f));
        // The wait uses the same factor of 3 as the speed, so it matches the length of the faster
        // clip.
        yield return new WaitForSeconds(gameObject.animation[prefixID + "_Attack"].length / 3f);

        gameObject.animation.Play(prefixID + "_Idle");

        isAnimating = false;
    }

    public void curseHero(hero hScript) {
        float curseChance = 0.4f;
        // The float range 0..1.1 with a 0.4 cutoff gives about a 36% (0.4 / 1.1) curse chance.
        if (Random.Range(0f, 1.1f) <= curseChance) {
            hScript.StartCoroutine(hScript.curse());
        }
    }

    public override IEnumerator Attack() {
        if (isFreezed) {
            yield break;
        }

        // isAttacking is set right after this check, so a second Attack started while one is
        // running exits here.
        if (isAttacking){
            yield break;
        }
        isAttacking = true;
        hero playerHero = gameState.Instance.hScript;
        Vector3 pPos = playerHero.selfTransform.position;
        int damage = attRate; 
        if (target == TARGET.hero || isArena == true) {
            // A dodge ends the attack before any damage, curse or effect.
            if (checkAssassinDodge()) {
                yield break;
            }
            // Damage goes through battleManager's calculation and then the player's shield; with a
            // pet, the pet takes it and the effects move to the pet's position.
            damage = battleManager.use.calculateDamageToHero(damage);
            damage = checkPlayerShield(damage);
            curseHero(playerHero);
            if (gameState.Instance.hScript.hasPet == false){
                dungeonManager.use.heartAmount -= damage;
            } else {
                gameState.Instance.hScript.pet.hp -= damage;
                pPos = gameState.Instance.hScript.pet.selfTransform.position;
            }
           
        } else if (target == TARGET.shield && isArena == false){
            // Only this branch starts attackAnimationHandle; damage stays at attRate and is shown
            // but not applied to hearts.
            spirit_shield shield = targetPrefab.GetComponent<spirit_shield>();
            pPos = shield.transform.position;
            StartCoroutine(attackAnimationHandle(pPos));
            // Decrementing lives runs the shield's setter, which updates its text, plays a sound,
            // blinks, and vanishes at zero.
            shield.lives --;
            Instantiate(res.fxs["holyShield"], new Vector3(pPos.x, pPos.y, -9f), Quaternion.identity);
        }
        PlayAnim(ANIMTYPE._Attack);


        // These coroutines run on gameState.Instance, so they continue even if this monster is
        // destroyed while they play.
        gameState.Instance.StartCoroutine(dungeonManager.use.performFx(new Vector3(pPos.x, pPos.y - 15, -8), "spell&attack_anims", classAttackFxID, 0.1f));
        gameState.Instance.StartCoroutine(soundManager.Instance.playSound(res.music[attackSound[Random.Range(0, attackSound.Length)]]));
            gameState.Instance.StartCoroutine(guiController.use.showDamage(new Vector3(pPos.x, pPos.y - 40, pPos.z), damage));
        yield return new WaitForSeconds(0.5f);
    }
}
