/*
 * A two-piece arena door built from sprites. openDoor flashes the pieces, fades and slides them
 * apart, restores parentObj's saved position, unpauses the game and removes itself. closeDoor runs
 * the fades and slides in parallel, then plays a sound and the flash. Clicking the door does
 * nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class arenaDoor : baseObject {
	[SerializeField]
	private Transform doorPiece1;
	[SerializeField]
	private Transform doorPiece2;

	public baseObject parentObj;

	/// <summary>
	/// Flashes grey for 0.25 s, then tweens back to black after the grey tween has finished.
	/// </summary>
	public IEnumerator _splash() {
		StartCoroutine(blink(new Color(0.7f, 0.7f, 0.7f, 1.0f), 0.25f));
		yield return new WaitForSeconds(0.26f);
		StartCoroutine(blink(new Color(0, 0, 0, 1), 0.1f));
	}
	private IEnumerator blink(Color col, float t) {
		tk2dBaseSprite spr1 = doorPiece1.GetComponent<tk2dBaseSprite>();
		tk2dBaseSprite spr2 = doorPiece2.GetComponent<tk2dBaseSprite>();
		StartCoroutine(tween.use.colorChange(spr1, col, t));
		StartCoroutine(tween.use.colorChange(spr2, col, t));
		yield return new WaitForSeconds(t);
	}

	public IEnumerator openDoor() {
		yield return new WaitForSeconds(0.3f);
		tk2dBaseSprite spr1 = doorPiece1.GetComponent<tk2dBaseSprite>();
		tk2dBaseSprite spr2 = doorPiece2.GetComponent<tk2dBaseSprite>();
		yield return StartCoroutine(_splash());

		StartCoroutine(tween.use.alpha(spr1, 0f, 0.45f));
		StartCoroutine(tween.use.alpha(spr2, 0f, 0.45f));
		// The pieces move 64 units in opposite directions, in parallel with the 0.45 s fades.
		StartCoroutine(tween.use.SlideOffSet(doorPiece1, -64, 0.35f, tween.SIDE.HOR));
		StartCoroutine(tween.use.SlideOffSet(doorPiece2, 64, 0.35f, tween.SIDE.HOR));

		StartCoroutine(soundManager.Instance.playSound(res.music["Vorota_open"]));

		yield return new WaitForSeconds(0.45f);
		// Waiting 0.45 s lets the fades finish before the parent is moved back and play resumes.
		parentObj.gameObject.transform.position = parentObj.GetComponent<baseObject>().tempPos;
		Messenger.Broadcast<bool>("gamePaused", false);
		Destroy(this.gameObject);
		yield return 0;
	}
	public IEnumerator closeDoor() {
		tk2dBaseSprite spr1 = doorPiece1.GetComponent<tk2dBaseSprite>();
		tk2dBaseSprite spr2 = doorPiece2.GetComponent<tk2dBaseSprite>();

		StartCoroutine(tween.use.alpha(spr1, 0f, 1.0f, 0.45f));
		StartCoroutine(tween.use.alpha(spr2, 0f, 1.0f, 0.45f));

		StartCoroutine(tween.use.SlideOffSet(doorPiece1, new Vector3(-100, 0, -2), 67.6f, 0.35f, tween.SIDE.HOR));
		StartCoroutine(tween.use.SlideOffSet(doorPiece2, new Vector3(100, 0, -2), -67.6f, 0.35f, tween.SIDE.HOR));

		// Matches the 0.35 s slide, so the sound and flash start once the pieces are in place.
		yield return new WaitForSeconds(0.35f);
		StartCoroutine(soundManager.Instance.playSound(res.music["closeDoor"]));
		yield return StartCoroutine(_splash());
		yield return 0;
	}

	/// <summary>
	/// Overridden to yield once and do nothing, so clicks on the door have no effect.
	/// </summary>
	public override IEnumerator clicked() {
		yield return 0;
	}
}
