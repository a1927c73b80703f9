/*
 * Popup that sells one more action-bar slot. Start pauses the game, prices the slot and plays the
 * open animation. Only after that animation does it make the buttons clickable, by adding
 * sprButton components whose action ids match the Messenger listeners set in OnEnable. Either buy
 * or closeMenu then runs once, unpauses the game and destroys the popup; buy also opens i_cell,
 * which the creator must assign.
 */
using UnityEngine;
using System.Collections;

public class gui_addExtraSlotMenu : MonoBehaviour {
  public GameObject menu;
	public GameObject buttonBuyObj;
	public GameObject buttonCancelObj;
	public tk2dTextMesh priceAmountText;
	public tk2dTextMesh playersMoney;
	public tk2dTextMesh noteText;
	private int amount = 0;
	/// <summary>
	/// Shared by buy and closeMenu, so only the first click on either button does anything.
	/// </summary>
	private bool isPressed = false;
	public InventoryCell i_cell;
	
	public void OnEnable() {
		Messenger.CoAddListener ("cancel_addExtraSlotMenu", closeMenu);
		Messenger.CoAddListener ("buy_addExtraSlotMenu", buy);
	}
	
	public void OnDisable() {
		Messenger.CoRemoveListener ("cancel_addExtraSlotMenu", closeMenu);
		Messenger.CoRemoveListener ("buy_addExtraSlotMenu", buy);
	}

	// Use this for initialization
	public IEnumerator Start () {
    Messenger.Broadcast("gamePaused",true);
		// The price is activeBarSlots times 200; with 3 open slots it is 600.
		this.amount = (dungeonManager.use.activeBarSlots * 100) + (dungeonManager.use.activeBarSlots * 100);
		this.priceAmountText.text = this.amount.ToString ();
		this.playersMoney.text = dungeonManager.use.goldAmount.ToString ();
		this.priceAmountText.Commit ();
		this.playersMoney.Commit ();

		// Without enough gold the buy button is hidden and the note stays visible, so no buy
		// button is wired below.
		if (this.checkMoney ()) {
			this.noteText.gameObject.active = false;
		} else {
			this.buttonBuyObj.SetActiveRecursively (false);
		}

		yield return StartCoroutine(tween.use.ScaleObject(this.menu.transform, 0f, 1.1f, 0.2f, true));
		yield return StartCoroutine(tween.use.ScaleObject(this.menu.transform, 1f, 0.1f, true));
		
		sprButton btnScript = this.buttonCancelObj.AddComponent<sprButton>();
		btnScript.btnActionID = "cancel_addExtraSlotMenu";
		btnScript.isCoroutine = true;
		
		if (this.buttonBuyObj.active) {
			btnScript = this.buttonBuyObj.AddComponent<sprButton>();
			btnScript.btnActionID = "buy_addExtraSlotMenu";
			btnScript.isCoroutine = true;
		}
		yield return 0;
	}

	public IEnumerator buy() {
		if(this.isPressed)  yield break;
		
		this.isPressed = true;

		int currentValue = dungeonManager.use.goldAmount;
		dungeonManager.use.goldAmount -= this.amount;
		int toAmount = dungeonManager.use.goldAmount;

		yield return StartCoroutine(this.Count(currentValue, toAmount));

		yield return new WaitForSeconds (0.15f);
		yield return StartCoroutine(tween.use.ScaleSprite(this.playersMoney, 1.1f, 0.1f, tween.OBJSTATE.None));
		yield return StartCoroutine(tween.use.ScaleSprite(this.playersMoney, 1f, 0.1f, tween.OBJSTATE.None));
		yield return StartCoroutine(tween.use.ScaleObject(this.menu.transform, 1f, 0f, 0.1f, true));
		
		// Run on guiController, since coroutines on this object stop when it is destroyed a few
		// lines later.
		guiController.use.StartCoroutine(this.i_cell.changeToOpen ());
		
    Messenger.Broadcast("gamePaused",false);
		Destroy(gameObject);
		yield return 0;
	}
	public IEnumerator Count(int currentValue, int toAmount) {
		float timer = 0f;
		int _a = 0;

		// The timer grows five times faster than real time, so the count takes about 0.2 seconds,
		// and Lerp clamps at 1 so the last frame shows toAmount. Going from 1000 to 400, the
		// halfway frame shows 700.
		while (timer < 1f) {
			timer += (Time.deltaTime * 5);
			_a = Mathf.CeilToInt (Mathf.Lerp (currentValue, toAmount, timer));
			
			this.playersMoney.text = _a.ToString ();
			this.playersMoney.Commit ();
			yield return 0;
		}
	}
	
	public IEnumerator closeMenu() {
		if(this.isPressed)  yield break;
		
		this.isPressed = true;
		yield return StartCoroutine(tween.use.ScaleObject(this.menu.transform, 1f, 0f, 0.1f, true));
		
    Messenger.Broadcast("gamePaused",false);
    Destroy(gameObject);
    yield return 0;
	}

	private bool checkMoney() {
		// Having gold exactly equal to the price is enough to buy.
		if (dungeonManager.use.goldAmount < this.amount) return false;
		
		return true;
	}
}
