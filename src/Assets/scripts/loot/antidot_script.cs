/*
 * A collectible antidote on a tile. One click adds a potion and frees the tile back to the open
 * list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class antidot_script : baseObject {
    public void Start() {
    }
        
    public override void OnEnable() {
        base.OnEnable();
        StartCoroutine(animHandle());
    }
        
    public override IEnumerator clicked() {
        // isClicked blocks repeated clicks while the glow animation plays.
        if (isClicked) {yield break;}

        if (!isClicked){isClicked = true;}        
        yield return 0;
        gameState.Instance.looterNum++;

        yield return StartCoroutine(animClickGlow());

        AddToInventory();
        // The tile is emptied and re-added to openTilesList before the object is destroyed.
        parentTile._contains = cellTile.CONTAINS.nothing;
        parentTile.filled = false;
        parentTile.consumable = false;
        playerManager.use.openTilesList.Add(parentTile);
        GameObject.Destroy(this.gameObject);
    }

    private void AddToInventory() {
        guiController.use.antidotPotions.val++;
    }
}
