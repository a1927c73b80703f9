/*
 * A summoned pet sits on a dungeon tile and shows its hit points on a text mesh. INI places it,
 * derives hp from the hero's third-skill value and the dungeon number, and may add an attack buff
 * to dungeonManager. Every hp assignment refreshes the text and flashes the sprites that Start
 * collected. Reaching zero frees the tile and the buff.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class alchemiPet : MonoBehaviour {
	public tk2dTextMesh hpT;

	private int _hp = 1;
	public int hp {
		get { return _hp; }

		// Negative values clamp to 0 and destroy the pet, and anything above 999 is stored as 999.
		set {
			_hp = Mathf.Clamp(value, 0, 999);
			
			hpT.text = _hp.ToString();
			hpT.Commit();

			StartCoroutine(_splash());

			if(_hp == 0) {
				SelfDestroy();
			}
		}
	}

	public List<tk2dBaseSprite> selfSprites = new List<tk2dBaseSprite>();
	public cellTile parentTile;
	public Transform selfTransform;
	
	public System.Collections.IEnumerator _splash() {
		if(this == null) { yield break; }
		if(gameObject == null) { yield break; }

		for(int i=0; i < selfSprites.Count; i++) {
			StartCoroutine(blink(new Color(0.7f, 0.7f, 0.7f, 1.0f), 0.1f));
		}
		yield return new WaitForSeconds(0.1f);

		for(int i=0; i < selfSprites.Count; i++) {
			StartCoroutine(blink(new Color(0, 0, 0, 1), 0.1f));
		}
		yield return new WaitForSeconds(0.12f);
	}
	protected IEnumerator blink(Color col, float t) {
		for(int i=0; i < selfSprites.Count; i++) {
			selfSprites[i].color = col;
		}
		yield return new WaitForSeconds(t);
	}


	private void AddSprites(GameObject g) {
		// Recurses through the whole hierarchy but skips children named shadow or stats, along
		// with everything beneath them; the root's own sprite is never collected.
		foreach(Transform child in g.transform)	{
			if(child.gameObject.name != "shadow" && child.gameObject.name != "stats") {
				if(child.gameObject.GetComponent<tk2dBaseSprite>()) {
					selfSprites.Add(child.gameObject.GetComponent<tk2dBaseSprite>());
				}
				AddSprites(child.gameObject);
			}
		}
	}
	public void Start() {
		AddSprites(gameObject);
	}
	public bool hasPowerBuff;
	public void SelfDestroy() {
		if(hasPowerBuff) {
			dungeonManager.use.atBufs--;
		}

		gameState.Instance.hScript.hasPet = false;
		parentTile.filled = false;
		Destroy(gameObject, 0.2f);
	}

	public void INI(cellTile c) {
		parentTile = c;
		// Example: a skill value of 10 at dungeon 45 gives 10 + 10 * ceil(1.5) = 30.
		hp = (System.Convert.ToInt32(gameState.Instance.playerHero.skills[gameState.Instance.hScript.skill3ID].val)) +
			(System.Convert.ToInt32(gameState.Instance.playerHero.skills[gameState.Instance.hScript.skill3ID].val) * Mathf.CeilToInt(gameState.Instance.tempDungeonNum / 30f));
		// The integer Range excludes 101, so only 86 to 100 grant the buff, which is 15 of 101
		// outcomes.
		if( Random.Range( 0, 101 ) > 85 ) {
			hasPowerBuff = true;
			dungeonManager.use.atBufs++;
		}
		c.filled = true;
	}
}
