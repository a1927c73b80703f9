/*
 * Peasant NPC that is removed when clicked. It flashes grey, then turns black while fading to
 * transparent, then adds one to pesantSaved and destroys itself. selfSprites, filled by AddSprite
 * at Start, holds the sprites that blink tints.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class pesant : npc {
	
	public bool clickedBool;
	
	public List<tk2dBaseSprite> selfSprites = new List<tk2dBaseSprite>();
	
	private IEnumerator blink(Color col, float t)
    {
        for (int c = 0; c < selfSprites.Count; c++)
            StartCoroutine(tween.use.colorChange(selfSprites[c], col, t));
        yield return new WaitForSeconds(t);
    }
	
	public void Start(){
		
		AddSprite(gameObject);
		
	}
	public void AddSprite(GameObject g)
    {
        // Recursion only goes into children that carry a sprite, so a sprite under a sprite-less
        // child is skipped, as is any child named shadow along with its subtree.
        foreach (Transform t in g.transform)
        {
            if (t.gameObject.GetComponent<tk2dBaseSprite>() && t.gameObject.name!="shadow")
            {
                selfSprites.Add(t.gameObject.GetComponent<tk2dBaseSprite>());
                AddSprite(t.gameObject);
            }
        }
    }
	
	public override void OnEnable (){
		
		StartCoroutine(coClick());
		StartCoroutine(eyeAnim());
	}	
	
	public override void npcAction(){
		
	}
	
	public override IEnumerator  clicked (){
		// clickedBool makes later clicks do nothing.
		if(clickedBool)
			yield break;
		
		clickedBool = true;
		
		 yield return( StartCoroutine (blink(new Color(0.7f, 0.7f, 0.7f, 1), .1f)));
		 StartCoroutine (blink(new Color(0, 0, 0, 1), .05f));
		StartCoroutine(coVanish());
		yield return null;
	}
	
	private IEnumerator coVanish()
    {
        yield return StartCoroutine( blink(new Color(0, 0, 0,0), .1f));

        dungeonManager.use.pesantSaved++;
        Destroy(gameObject);
        yield return null;
    }
}
