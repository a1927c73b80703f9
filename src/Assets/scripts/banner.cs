/*
 * A clickable tile object that bobs while enabled; its first click adds one mood point, flashes,
 * then frees its parent tile and destroys itself.
 */
using System.Collections;
using UnityEngine;

public class banner : baseObject
{
    public override void OnEnable()
    {
        base.OnEnable();
        StartCoroutine(animHandle());
    }

    public override IEnumerator clicked()
    {
        if (isClicked) yield break;
        else if (!isClicked) isClicked = true;
        guiController.use.createLootInfo(1, "mood", this.gameObject.transform.position, "+ ");
        gameState.Instance.moodButton.moodVal++;
        yield return StartCoroutine(animClickGlow());


        // Clears the tile and lists it as open again so the cell can be reused.
        parentTile._contains = cellTile.CONTAINS.nothing;
        parentTile.filled = false;
        parentTile.consumable = false;
        playerManager.use.openTilesList.Add(parentTile);
        Destroy(this.gameObject);
    }
}
