/*
 * Makes child sprites glint one at a time. All of them start fully transparent. An endless loop
 * picks a random piece different from the last one, fades it to 0.7 alpha over a random 0.5 to 2
 * seconds, then starts an equally long fade-out without waiting for it.
 */
using UnityEngine;
using System.Collections;

public class glass_glow : MonoBehaviour {

	public tk2dSprite[] glowSprites =new tk2dSprite[1];

	void Awake (){
	}

	IEnumerator  Start (){
		glowSprites = GetComponentsInChildren<tk2dSprite>();
		foreach (tk2dSprite spr in glowSprites) {
			spr.color = new Color(spr.color.r,spr.color.g,spr.color.b,0);
		}
		int pieceNum = 0;
		int lastNum = -1;
		float timer = 0;
		while (true) {
			// When the index repeats, it is rerolled without yielding, and the next pass takes the
			// else branch.
			if(pieceNum == lastNum){
				pieceNum = UnityEngine.Random.Range(0,glowSprites.Length);
			}else if(pieceNum != lastNum){
				lastNum = pieceNum;
				timer = UnityEngine.Random.Range(0.5f,2f);
				yield return StartCoroutine(tween.use.alpha(glowSprites[pieceNum],0.7f,timer));
				StartCoroutine(tween.use.alpha(glowSprites[pieceNum],0,timer));
			}
		}
	}
}
