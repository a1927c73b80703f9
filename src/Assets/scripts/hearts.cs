/*
 * Heart pickup that animates its scale while enabled. When clicked, it glows, adds hearts to the
 * dungeon total, shows bubbles, a "+ " loot label and a heartbeat sound, and then frees its tile
 * for reuse before destroying itself.
 */
using UnityEngine;
using System.Collections;

public class hearts : baseObject {

    // Use this for initialization
    void Start()
    {

    }

    public override void OnEnable()
    {
        base.OnEnable();
        StartCoroutine(animHandleScale());
    }

    public override IEnumerator clicked()
    {
        if (isClicked) yield break;

        if(gameObject)
        {
            yield return StartCoroutine(animClickGlow());

            // Below dungeon 10 the floor term is 0, so amount is 1; at dungeon 50 it is 1 + 5 * 2
            // = 11.
            int amount = 1 + Mathf.FloorToInt(gameState.Instance.tempDungeonNum * 0.1f) * Mathf.CeilToInt(gameState.Instance.tempDungeonNum / 25);
            dungeonManager.use.heartAmount += amount;
            guiController.use.StartCoroutine(guiController.use.createBubles(guiController.valTYPE.hearts, 
                gameObject.transform.position));

            guiController.use.createLootInfo(amount, "hearts", gameObject.transform.position, "+ ");
            dungeonGenerator.use.StartCoroutine(soundManager.Instance.playSound(res.music["heartBeat"]));

            // The tile is reset to empty and added back to openTilesList before this object is
            // destroyed.
            parentTile._contains = cellTile.CONTAINS.nothing;
            parentTile.filled = false;
            parentTile.consumable = false;
            playerManager.use.openTilesList.Add(parentTile);
            GameObject.Destroy(gameObject);

            
        }
    }

}
