/*
 * Runs a timing mini-game: a cursor sweeps across a target bar and a tap stops it. handleGame
 * turns taps into the shared pressed flag. coMoveCursor builds each round from the current level's
 * row, moves the cursor until pressed is set, then passes the stopped position to checkCursorPos,
 * which pays out. A hit clears pressed, advances chain and level, and starts the next round; a
 * miss saves the best chain, reports coins and destroys the mini-game. paused, set by the tip,
 * freezes both input and cursor motion.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class anvil_miniGame : MonoBehaviour {
	[SerializeField]
	private tk2dTextMesh chainText;
	[SerializeField]
	private tk2dTextMesh maxChainText;
	
	public baseButton btn;
	public static anvil_miniGame use;
	private const int MAXLEVEL_CONSTANT = 10;

	[SerializeField]
	private Transform cursor;
	public bool paused;
	private progress_Struct progressBar;
	private Dictionary<int, float[]> levels = new Dictionary<int, float[]>();
	private float halfDimensionVal;
	private int _levelNum = 1;

	private int levelNum {
		get { return _levelNum; }
		set {
			_levelNum = value;
			LevelText.text = "Level\n-" + _levelNum + "-";
			LevelText.Commit();
		}
	}
	private int _chainNum;
	private int chainNum {
		get { return _chainNum; }

		set {
			_chainNum = value;
			chainText.text = "chain: " + _chainNum.ToString();
			chainText.Commit();
		}
	}
	private int maxChain;
	private int cash;

	public bool tutorEnabled;
	[SerializeField]
	private tk2dTextMesh LevelText;
	private int attemps;
	private bool pressed;

	private void Awake() {
		use = this;

		// Row columns as read below: sweep duration in seconds, bar half-width divided by 10,
		// successful hits needed to advance, and coins per hit before the bonus multiplier.
		levels.Add(1, new float[] { 1.2f, 5.0f, 3, 1 });
		levels.Add(2, new float[] { 1.0f, 4.5f, 5, 2 });
		levels.Add(3, new float[] { 0.9f, 4.0f, 7, 3 });
		levels.Add(4, new float[] { 0.85f, 3.75f, 10, 4 });
		levels.Add(5, new float[] { 0.70f, 3.5f, 10, 5 });
		levels.Add(6, new float[] { 0.70f, 3.0f, 10, 6 });
		levels.Add(7, new float[] { 0.70f, 2.75f, 12, 7 });
		levels.Add(8, new float[] { 0.65f, 2.5f, 14, 12 });
		levels.Add(9, new float[] { 0.50f, 2.25f, 15, 15 });
		levels.Add(MAXLEVEL_CONSTANT, new float[] { 0.50f, 2.0f, 3, 20 });

		// A missing key reads as 1, so the tip is shown until the pref is stored as 0.
		tutorEnabled = System.Convert.ToBoolean(PlayerPrefs.GetInt("anvilTutorFlash", 1));
	}

	private void Start() {
		foreach(monster m in (dungeonManager.use.activeMobs.Values)) {
			m.mStats.position = new Vector3(m.mStats.position.x, m.mStats.position.y, 6);
		}

		progressBar = new progress_Struct(0);

		Messenger.CoAddListener("showAnvilTip", showAnvilTip);

		StartCoroutine (handleGame ());
		maxChain = PlayerPrefs.GetInt("blackSmith_maxChain", 0);
		maxChainText.text = "best: " + maxChain.ToString ();
		maxChainText.Commit();

		btn.isTipActive = tutorEnabled;
	}

	private IEnumerator showAnvilTip() {
		paused = true;
		btn.additionalBlock = true;
		var obj = (GameObject)Instantiate(res.menus["tip_anvil"], new Vector3(0, 0, -8), Quaternion.identity);

		yield return true;
	}

	/// <summary>
	/// A tap on a collider named button is ignored so button presses do not count as strikes; taps
	/// elsewhere, or on empty space, set pressed.
	/// </summary>
	private IEnumerator handleGame() {
		StartCoroutine (coMoveCursor ());
		while (true) {
			if (Input.GetMouseButtonDown(0)) {
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				if (Physics.Raycast(ray, out hit, Mathf.Infinity)) {
					if (hit.collider.name == "button") { } else {
						if (!paused) {
							yield return new WaitForSeconds(0.01f);// срочный фикс бага со случайным ударом
							pressed = true;
						}
					}
				} else {
					if (!paused) {
						yield return new WaitForSeconds(0.01f);// срочный фикс бага со случайным ударом
						pressed = true;
					}
				}
			}
			yield return 0;
		}
	}

	private IEnumerator coMoveCursor() {
		// Level values are read once per round, so a level change after a hit applies from the
		// next round.
		float speed = levels[levelNum][0];
		float sideSize = levels[levelNum][1];
		int side = UnityEngine.Random.Range (0, 2);
		if (side == 0) {
			cursor.localPosition = new Vector3 (75, cursor.localPosition.y, cursor.localPosition.z);
		} else {
			cursor.localPosition = new Vector3 (565, cursor.localPosition.y, cursor.localPosition.z);
		}
		// Example at level 1: sideSize 5 gives halfDimensionVal 50, a bar 100 wide and a bonus
		// strip 100 / 3 * 2 ≈ 33.3 wide.
		halfDimensionVal = sideSize * 10f;
		progressBar.sprite.dimensions = new Vector2(halfDimensionVal * 2, 50);
		progressBar.spriteBonus.dimensions = new Vector2(halfDimensionVal / 3 * 2, 50);

		float posX = UnityEngine.Random.Range(75f, 565f);

		// Clamping keeps the whole bar inside the cursor's sweep, e.g. at level 1 its centre stays
		// between 125 and 525.
		progressBar.selfTransform.localPosition = 
			new Vector3(
				Mathf.Clamp(posX, 75f + halfDimensionVal, 575f - halfDimensionVal),
				progressBar.selfTransform.localPosition.y,
				progressBar.selfTransform.localPosition.z);

		progressBar.selfTransformBonus.localPosition = 
			progressBar.selfTransform.localPosition - new Vector3(0, 0, 0.1f);

		StartCoroutine(tween.use.alpha(progressBar.spriteBonus, 1, 0.15f));
		yield return StartCoroutine(tween.use.alpha(progressBar.sprite, 1, 0.15f));
		// Each pass sweeps 490 units out and back from the start edge, and SlideOffSet exits early
		// once pressed is set, leaving the cursor where the tap stopped it.
		while (!pressed) {
			if (side == 0) {
				yield return StartCoroutine (SlideOffSet (cursor, 490, speed));
				yield return StartCoroutine (SlideOffSet (cursor, -490, speed));
			} else {
				yield return StartCoroutine (SlideOffSet (cursor, -490, speed));
				yield return StartCoroutine (SlideOffSet (cursor, 490, speed));
			}
			yield return 0;
		}

		// pressed must be reset before the recursive round starts, otherwise its loop would end
		// immediately.
		if (checkCursorPos (cursor.position.x)) {
			pressed = false;

			StartCoroutine(tween.use.colorChange(progressBar.spriteBonus, new Color(150f/255, 150f/255, 150f/255, 255f/255), 0.1f));
			yield return StartCoroutine(tween.use.colorChange(progressBar.sprite, new Color(150f/255, 150f/255, 150f/255, 255f/255), 0.1f));

			StartCoroutine(tween.use.colorChange(progressBar.sprite, new Color(0f/255, 0f/255, 0f/255, 255f/255), 0.09f));
			StartCoroutine(tween.use.colorChange(progressBar.spriteBonus, new Color(0f/255, 0f/255, 0f/255, 255f/255), 0.09f));

			StartCoroutine(tween.use.alpha(progressBar.spriteBonus, 0, 0.1f));
			yield return StartCoroutine(tween.use.alpha(progressBar.sprite, 0, 0.1f));
			
			chainNum++;
			attemps++;
			// Example: at level 1 the third consecutive hit moves to level 2 and resets the
			// counter; level 10 never advances.
			if (attemps >= levels[levelNum][2] && levelNum < MAXLEVEL_CONSTANT) {
				attemps = 0;
				levelNum++;
			}
			StartCoroutine(coMoveCursor());
		} else {
			// Destroying this object also stops its coroutines, including handleGame and the
			// cursor loop.
			if (chainNum > maxChain) {
				PlayerPrefs.SetInt ("blackSmith_maxChain", chainNum);
			}
			var na = Instantiate(res.menus["noteMenu_message"], new Vector3(320, 480,-5), Quaternion.identity) as GameObject;
			na.GetComponent<notifyMenu_message>().SetMessage("You've earned " + cash + " coins");
			Destroy(this.gameObject);
		}
	}

	private bool checkCursorPos(float posX) {
		string[] hitSounds = {"anvil1", "anvil2"};
		int multiplyCoins = 1;

		// The outer test allows 5 units of slack on each side of the bar. Hits within
		// halfDimensionVal / 3 of the bonus centre (about 16.7 at level 1) double the coins.
		if (posX >= progressBar.selfTransform.position.x - halfDimensionVal - 5) {
			if (posX <= progressBar.selfTransform.position.x + halfDimensionVal + 5) {
				if (posX >= progressBar.selfTransformBonus.position.x - halfDimensionVal / 3) {
					if (posX <= progressBar.selfTransformBonus.position.x + halfDimensionVal / 3) {
						multiplyCoins = 2;
					}
				}
				
				// A random float in [0, 101) above 0.5 pays coins; otherwise the hit yields one
				// sword.
				if( Random.Range(0f, 101f) > 0.5f ) {

					int coins = (int)levels[levelNum][3] * multiplyCoins;
					cash += coins;
					guiController.use.createCurrencyInformer(coins, "coins");

					guiController.use.createLootInfo(coins, "coins", new Vector3(320, 525, -5), "+ ");

					// Sounds run on dungeonGenerator so they keep playing after the mini-game
					// object is destroyed.
					dungeonGenerator.use.StartCoroutine(soundManager.Instance.playSound(res.music[hitSounds[UnityEngine.Random.Range(0, hitSounds.Length)]]));
					dungeonGenerator.use.StartCoroutine(soundManager.Instance.playSound(res.music["coins_1"]));
				} else {
					dungeonGenerator.use.StartCoroutine(soundManager.Instance.playSound(res.music[hitSounds[UnityEngine.Random.Range(0, hitSounds.Length)]]));
					dungeonGenerator.use.StartCoroutine(soundManager.Instance.playSound(res.music["sword-unsheathe"]));

					dungeonManager.use.swordAmount++;
					guiController.use.createLootInfo(1, "swords", new Vector3(320, 525, -5), "+ ");
				}
				return true;
			}
		}
		return false;
	}
		
	/// <summary>
	/// Moves along x by end over timer seconds with ease-out 1 - cos(t·π/2); t stops advancing
	/// while paused, and the move ends at once when pressed is set or the transform is gone.
	/// </summary>
	public IEnumerator SlideOffSet(Transform obTransform, float end, float timer) {
		if (obTransform == null) {
			yield break;
		}

		float t = 0.0f;
		Vector3 start = obTransform.position;
		while (t < 1.0f) {
			if (obTransform == null || pressed) {
				yield break;
			}

			if (!paused) {
				t += Time.deltaTime * (1f / timer);
				obTransform.position = new Vector3((Mathf.Lerp(start.x, start.x + end, 1f - Mathf.Cos(t * Mathf.PI * 0.5f))), obTransform.position.y, obTransform.position.z);
			}
			yield return true;
		}
	}

	public struct progress_Struct {
		public tk2dSlicedSprite sprite;
		public tk2dSlicedSprite spriteBonus;
		public Transform selfTransform;
		public Transform selfTransformBonus;

		/// <summary>
		/// Needs use to be assigned first, as Awake does before Start builds this, and expects
		/// children named progress and progress2.
		/// </summary>
		public progress_Struct(int val){
			selfTransform = anvil_miniGame.use.transform.Find("progress").transform;
			sprite = anvil_miniGame.use.transform.Find("progress").GetComponent<tk2dSlicedSprite>();
			spriteBonus = anvil_miniGame.use.transform.Find("progress2").GetComponent<tk2dSlicedSprite>();
			selfTransformBonus = anvil_miniGame.use.transform.Find("progress2").transform;
		}
	}
}
