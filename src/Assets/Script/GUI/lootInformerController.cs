/*
 * Shows a floating loot label: INI sets the icon and the prefixed amount text, then coShow waits
 * for the slide tween, fades icon and text, and destroys the object.
 */
using UnityEngine;
using System.Collections;

public class lootInformerController : MonoBehaviour {

    [SerializeField]
    tk2dSprite iconSprite;
    [SerializeField]
    tk2dTextMesh amountText;

    public void INI(string sprID, int amount, tk2dSpriteCollectionData collection, string prefix)
    {
        // With a null collection the sprite keeps its current collection, so sprID is looked up
        // there.
        if (collection != null)
            iconSprite.SwitchCollectionAndSprite(collection, 0);
        iconSprite.spriteId = iconSprite.GetSpriteIdByName(sprID);
        amountText.text = prefix + amount;
        amountText.Commit();
        StartCoroutine(coShow());
    }

    IEnumerator coShow()
    {
        yield return StartCoroutine(tween.use.Slide(transform, transform.position.y, transform.position.y + 60, 0.6f, tween.SIDE.VERT));
        StartCoroutine(tween.use.alpha(iconSprite, 0f, 0.3f));
        yield return StartCoroutine(tween.use.alpha(amountText, 0f, 0.3f, true));
        Destroy(gameObject);
    }
}
