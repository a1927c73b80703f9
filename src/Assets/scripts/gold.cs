/*
 * A coin pickup scales while enabled. Its first click plays the glow, awards coins that grow with
 * the dungeon number, frees its tile and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class gold : baseObject {

    public override void OnEnable()
    {
        base.OnEnable();
        StartCoroutine(animHandleScale());
    }

    public override IEnumerator clicked()
    {
        if (isClicked) yield break;
        isClicked = true;

        yield return StartCoroutine(animClickGlow());

        // One coin plus a quarter of tempDungeonNum, rounded up: dungeon 5 gives 1 + ceil(1.25) =
        // 3.
        int amount = 1 + Mathf.CeilToInt(gameState.Instance.tempDungeonNum * 0.25f);
        guiController.use.createCurrencyInformer(amount, "coins");
        guiController.use.createLootInfo(amount, "coins", gameObject.transform.position, "+ ");
        dungeonGenerator.use.StartCoroutine(soundManager.Instance.playSound(res.music["coins_1"]));

        parentTile._contains = cellTile.CONTAINS.nothing;
        parentTile.filled = false;
        parentTile.consumable = false;
        playerManager.use.openTilesList.Add(parentTile);
        Destroy(gameObject);
    }
}
