/*
 * A monster that can poison the hero when it attacks, plays its attack clip faster, and survives
 * its first death. On the first DestroySelf call it shrinks, halves its hp and attack, clears
 * freeze and poison, and returns. On the second call it runs the full death: loot, key drop, the
 * death broadcast, waiting for its animations, freeing its tile, counters, effects, removal from
 * activeMobs and destruction.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class sliz : monster {
    private bool secondLive;

    public override IEnumerator Attack() {
        // The integer Random.Range excludes its upper bound, so it yields 0..100 (101 values);
        // only 0, 1 and 2 pass, which gives about a 3% poison chance.
        if (Random.Range(0,101) <= 2) {
            gameState.Instance.hScript.isPoisoned = true;
        }
        return base.Attack();
    }

    public override IEnumerator attackAnimationHandle(Vector3 pPos) {
        isAnimating = true;
        gameObject.animation[prefixID + "_Attack"].speed = 1.8f;
        gameObject.animation.Play(prefixID + "_Attack");
        StartCoroutine(dungeonManager.use.performFx(new Vector3(pPos.x, pPos.y - 15, -8), "spell&attack_anims", classAttackFxID, 0.1f));
        // The wait is divided by the same 1.8 as the playback speed, so it matches the faster
        // clip; for example, a 0.9 s clip ends after 0.5 s.
        yield return new WaitForSeconds(gameObject.animation[prefixID + "_Attack"].length / 1.8f);

        gameObject.animation.Play(prefixID + "_Idle");

        isAnimating = false;
    }

    public override IEnumerator DestroySelf() {
        if (isPerished) {
            yield break;
        }
        // secondLive is false only before the first death, so the first call revives the monster
        // instead of killing it.
        if (secondLive == false) {
            secondLive = true;
            // mStats is detached while gameObject is tweened and reattached afterwards, so it is
            // not a child of the tweened object during the scale.
            mStats.parent = null;
            yield return StartCoroutine(tween.use.ScaleObject(gameObject, 0.75f, 0.2f, tween.OBJSTATE.None));
            mStats.parent = gameObject.transform;
            hp = Mathf.CeilToInt(cashedHP / 2);
            // The clamp keeps attack at 1 or more; for example, attRate 1 halves to 0 or 0.5,
            // rounds to at most 1, and is clamped to 1.
            attRate = Mathf.Clamp(Mathf.CeilToInt(attRate / 2), 1, 9999);
            cashedHP = hp;
            // These resets make the revived monster carry no leftover death flag, freeze or poison
            // counters.
            isPerished = false;
            freezeSteps = 0;
            poisonSteps = 0;
            yield break;
        }
        // isPerished is set before the first yield, so a concurrent DestroySelf call exits at the
        // top check.
        isPerished = true;
        AddLoot();
        if (hasKey) {
            dungeonManager.use.createKey(transform.position);
        }
        Messenger.Broadcast<MONSTERTYPE>("h_monsterDeadEvent", mType);
        while (isAnimating){
            yield return 0;
        }
        while (splashing){
            yield return 0;
        }
        while (isBlinking){
            yield return 0;
        }
        battleManager.use.isAttack = false;
        parentTile.canPass = true;
        parentTile.filled = false;
		playerManager.use.openTilesList.Add(parentTile);
		parentTile._contains = cellTile.CONTAINS.nothing;
        foreach (var _c in blockedArea) {
            _c.deblockedFunc();
        }
        if (weaponType == WEAPONTYPE.ranged) {
            parentTile.passibleHandler();
        }
        if (!dungeonManager.use.isArena){
            dungeonManager.use.killedEnemies++;
        } else {
            dungeonManager.use.arenaKilled++;
        }
        gameState.Instance.monstersKilled++;
        gameState.Instance.monstersKilledNum++;
        for (int i = 0; i < markPrefabs.Count; i ++) {
            // The tweens, poof and sound start on other objects because Destroy at the end stops
            // coroutines running on this one.
            dungeonManager.use.StartCoroutine(tween.use.ScaleObject(markPrefabs[i], 0.0f, 0.1f, tween.OBJSTATE.Destroy));
        }
        dungeonManager.use.poofEffectPool.Spawn(new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, -8), Quaternion.identity);
        dungeonGenerator.use.StartCoroutine(soundManager.Instance.playSound(res.music["Pfuh"]));
        Instantiate(dungeonGenerator.use.ashPrefab, new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 75  - parentTile.row * 0.1f), Quaternion.identity);
        dungeonManager.use.activeMobs.Remove(parentTile.id);
        if (!isArena){
            dungeonManager.use.checkMobs();
        }
        Destroy(gameObject);
    }
}
