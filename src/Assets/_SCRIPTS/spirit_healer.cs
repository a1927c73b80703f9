/*
 * A clickable ally that, on its first click, adds hearts scaled by the dungeon number and shows
 * heart bubbles, loot text and a heal effect. After 0.2 s it vanishes, which frees its tile and
 * counts it as a found ally.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class spirit_healer : npc {
    public bool clickedBool;

    public override void OnEnable() {
        StartCoroutine(coClick());
        StartCoroutine(eyeAnim());
    }

    public override IEnumerator clicked() {
        if (clickedBool) {
            yield break;
        }
        // The flag is set before any yield, so more clicks during the delay add no extra hearts.
        clickedBool = true;
        // The amount is 10 plus a quarter of tempDungeonNum, rounded up: dungeon 5 gives 10 +
        // ceil(1.25) = 12, and dungeon 0 gives 10.
        int amount = 10 + Mathf.CeilToInt(gameState.Instance.tempDungeonNum * 0.25f);
        dungeonManager.use.heartAmount += amount;
        guiController.use.StartCoroutine(guiController.use.createBubles(guiController.valTYPE.hearts, gameObject.transform.position));
        guiController.use.createLootInfo(amount, "hearts", gameObject.transform.position, "+ ");
        Instantiate(res.fxs["fx_hp"], new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, -9f), Quaternion.identity);
        yield return new WaitForSeconds(0.2f);
        StartCoroutine(coVanish());
        yield return 0;
    }

    IEnumerator coVanish() { 
        gameState.Instance.allyFind++;
        yield return 0;
        dungeonManager.use.poofEffectPool.Spawn(new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, -8), Quaternion.identity);
        dungeonGenerator.use.StartCoroutine(soundManager.Instance.playSound(res.music["Pfuh"]));
        parentTile.filled = false;
        parentTile._contains = cellTile.CONTAINS.nothing;
        playerManager.use.openTilesList.Add(parentTile);
        Destroy(gameObject);   
    }
}
