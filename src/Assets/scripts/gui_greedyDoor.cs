/*
 * Popup for a door that charges a fee. INI picks gold, hearts or attack, shows the matching
 * currency counter and price, and hides the OK button if the player can't pay. "buyEntrance"
 * deducts the fee, waits for the counter animation and opens the door, while "menuExit" sends the
 * player back to the door instead. Both hide the counter and destroy the popup, and isPressed lets
 * only the first of them run. INI must run before either message, because it sets curScript and
 * doorScript.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class gui_greedyDoor : MonoBehaviour {
  private TYPE type;
  [SerializeField] private tk2dTextMesh feeText;
  [SerializeField] private tk2dSprite feeSpr;
  [SerializeField] private tk2dTextMesh affordText;
  [SerializeField] private GameObject cancelButton;
  [SerializeField] private GameObject okbtn;
  [SerializeField] private GameObject menu;
  public bool isPressed = false;
  private int tempValue;
  private currencyController curScript;
  private greedyDoor doorScript;
  
  public enum TYPE {
    gold,
    hearts,
    attack
  }


  public void OnEnable() {
    Messenger.CoAddListener("buyEntrance", buy);
    Messenger.CoAddListener("menuExit", menuExit);
  }

  public void OnDisable() {
    Messenger.CoRemoveListener("buyEntrance", buy);
    Messenger.CoRemoveListener("menuExit", menuExit);
  }

  private IEnumerator buy() {
    if (this.isPressed) yield break;
    this.isPressed = true;
    // Only the stat that matches the fee type is reduced.
    switch(type) {
    case TYPE.gold:
      dungeonManager.use.goldAmount -= tempValue;
      break;
    case TYPE.hearts:
      dungeonManager.use.heartAmount -= tempValue;
      break;
    case TYPE.attack:
      dungeonManager.use.baseAt -= tempValue;
      break;
    }
    // The door opens only after the counter animation finishes.
    yield return StartCoroutine (curScript.calculate (tempValue));

    // Not waited for; Unlock destroys this object when it ends.
    StartCoroutine(Unlock());
    yield return 0;
  }

  private IEnumerator Unlock() {

    foreach (monster thMonster in dungeonManager.use.activeMobs.Values) {
      thMonster.mStats.position = new Vector3(thMonster.mStats.position.x, thMonster.mStats.position.y, -8f);
    }

    gameState.Instance.StartCoroutine(soundManager.Instance.playSound(res.music["coin_drop2"]));
    this.isPressed = true;
    dungeonManager.use.StartCoroutine(curScript.coHide());
    gameState.Instance.StartCoroutine(soundManager.Instance.playSound(res.music["Vorota_open"]));
    yield return StartCoroutine(tween.use.Slide(this.menu.transform, transform.position.y, transform.position.y + 600f, 0.05f, tween.SIDE.VERT));
    
    // Started on the door script so that opening continues after this popup is destroyed.
    doorScript.StartCoroutine (doorScript.openDoor ());

    Destroy(gameObject);
    yield return 0;
  }

  private IEnumerator menuExit() {
    if (this.isPressed) yield break;
    // return monsters to their Z position
    foreach (monster thMonster in dungeonManager.use.activeMobs.Values) {
      thMonster.mStats.position = new Vector3(thMonster.mStats.position.x, thMonster.mStats.position.y, -8f);
    }
    // cancel any door functions
    this.isPressed = true;
    dungeonManager.use.StartCoroutine(curScript.coHide());
    yield return StartCoroutine(tween.use.Slide(this.menu.transform, transform.position.y, transform.position.y + 600f, 0.05f, tween.SIDE.VERT));

    doorScript.StartCoroutine (doorScript.returnBackToDoor ());

    Destroy(gameObject);
    yield return 0;
  }

  
  private IEnumerator Start() {

    foreach (monster thMonster in dungeonManager.use.activeMobs.Values) {
      // Monsters are set to z 6 while the popup is open; both exit paths put them back to -8.
      thMonster.mStats.position = new Vector3(thMonster.mStats.position.x, thMonster.mStats.position.y, 6f);
    }

    dungeonGenerator.use.StartCoroutine(soundManager.Instance.playSound(res.music["scroll"]));
    this.menu.transform.position = new Vector3(this.menu.transform.position.x, this.menu.transform.position.y + 50f, this.menu.transform.position.z);
    yield return 0;
  }
  
  public void INI(int i, greedyDoor doorScript) {
    this.doorScript = doorScript;
    bool afford = true;
    affordText.gameObject.active = false;
    
    // The int maps by declaration order: 0 is gold, 1 is hearts, 2 is attack.
    type = (TYPE)i;
    
    switch(type) {
    case TYPE.gold:
      curScript = guiController.use.showCurrency(dungeonManager.use.goldAmount, "coins");
      feeSpr.spriteId = 13;
      feeSpr.scale = new Vector3(0.8f, 0.8f, 0.8f);
      // The gold fee is fixed at 50 and needs gold at least equal to it.
      tempValue = 50;
      if(tempValue > dungeonManager.use.goldAmount) afford = false;
      break;
    case TYPE.hearts:
      curScript = guiController.use.showCurrency(dungeonManager.use.heartAmount, "hearts");
      feeSpr.spriteId = 15;
      feeSpr.scale = new Vector3(1, 1, 1);
      // The hearts fee is half the dungeon number rounded up, so 5 gives 3. The player must keep
      // at least one heart, so 3 hearts cannot pay a fee of 3.
      tempValue = Mathf.CeilToInt(gameState.Instance.tempDungeonNum / 2f);
      if(tempValue >= dungeonManager.use.heartAmount) afford = false;
      break;
    case TYPE.attack:
      curScript = guiController.use.showCurrency(dungeonManager.use.swordAmount, "swords");
      feeSpr.spriteId = 14;
      feeSpr.scale = new Vector3(0.8f, 0.8f, 0.8f);
      // The attack fee is 1 plus a tenth of the dungeon number rounded down, so 17 gives 2; a
      // player with exactly one sword can never pay.
      tempValue = 1 + Mathf.FloorToInt(gameState.Instance.tempDungeonNum * 0.1f);
      if(tempValue > dungeonManager.use.swordAmount || dungeonManager.use.swordAmount == 1) afford = false;
      break;
    }
    feeText.text = tempValue.ToString();
    feeText.Commit();
    
    if(!afford) {
      affordText.gameObject.active = true;
      okbtn.SetActiveRecursively(false);
    }
  }
}
