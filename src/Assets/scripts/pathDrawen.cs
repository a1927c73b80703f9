/*
 * Holds the footstep sprites and handlers of one drawn path and fades them out. Colliders are
 * removed after 0.1 s; after a further 1.5 s alpha falls to zero over 0.5 s; then each step goes
 * back to the player's pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class pathDrawen
{
    public List<tk2dSprite> selfSprites = new List<tk2dSprite>();
    public List<path_footStepHandler> scripts = new List<path_footStepHandler>();

    public void drawPieces()
    {
    }

    public IEnumerator coFade()
    {
        yield return new WaitForSeconds(0.1f);
        foreach (tk2dSprite spr in selfSprites)
        {
            UnityEngine.Object.Destroy(spr.GetComponent<BoxCollider>());
        }
        yield return new WaitForSeconds(1.5f);

        foreach (tk2dSprite spr in selfSprites)
        {
            // Borrows playerManager to run the tweens, since this class is not a MonoBehaviour.
            playerManager.use.StartCoroutine(tween.use.alpha(spr, 0, 0.5f));
        }

        yield return new WaitForSeconds(0.6f);
        foreach (tk2dSprite spr in selfSprites)
        {
            playerManager.use._p.Destroy(spr.gameObject);
        }
    }
}
