/*
 * Popup for a challenge door. The door calls INI with a type name and text, and INI shows one of
 * three panels: quest, stats or loot. While the popup is open, Start pushes active monsters to z 6
 * and lifts the menu by 50. A "menuExit" message runs closeMenu, which puts monsters back to z -8,
 * tells the door to return and slides the popup away before destroying it; closeMenu needs the
 * door script that INI stores.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class gui_challengeDoor : base_messenger {
  public TYPE type;
  public bool isPressed = false;

  [SerializeField] private GameObject okbtn;
  [SerializeField] private GameObject challenge1Obj;
  [SerializeField] private GameObject challenge2Obj;
  [SerializeField] private GameObject challenge3Obj;

  private int tempValue;
  private currencyController curScript;
  private challengeDoor challengeScript;
  
  public enum TYPE {
    quest,
    stats,
    loot
  }


  public override void OnEnable() {
    Messenger.CoAddListener("menuExit", this.closeMenu);
  }

  public void OnDisable() {
    Messenger.CoRemoveListener("menuExit", this.closeMenu);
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
    
    challengeScript.StartCoroutine (challengeScript.openDoor ());

    Destroy(gameObject);
    yield return 0;
  }

  public override IEnumerator Start() {
    // Guarded against a missing dungeonManager, unlike closeMenu.
    if (dungeonManager.use != null) {
      foreach (monster thMonster in dungeonManager.use.activeMobs.Values) {
        thMonster.mStats.position = new Vector3(thMonster.mStats.position.x, thMonster.mStats.position.y, 6f);
      }
    }

    dungeonGenerator.use.StartCoroutine(soundManager.Instance.playSound(res.music["scroll"]));
    this.menu.transform.position = new Vector3(this.menu.transform.position.x, this.menu.transform.position.y + 50f, this.menu.transform.position.z);
    yield return 0;
  }

  public override IEnumerator closeMenu() {
    // return monsters to their Z position
    foreach (monster thMonster in dungeonManager.use.activeMobs.Values) {
      thMonster.mStats.position = new Vector3(thMonster.mStats.position.x, thMonster.mStats.position.y, -8f);
    }
    // cancel any door functions
    this.isPressed = true;

    // Started on the door's own script, so it keeps running after this popup is destroyed.
    challengeScript.StartCoroutine (challengeScript.returnBackToDoor ());

    // Slides the menu 600 units up from this object's y before destroying it.
    yield return StartCoroutine(tween.use.Slide(this.menu.transform, transform.position.y, transform.position.y + 600f, 0.05f, tween.SIDE.VERT));

    Destroy(gameObject);
    yield return 0;
  }

  public void INI(string typo, string txt, string sprID, int qVal, challengeDoor challengeScript) {
    this.challengeScript = challengeScript;
    // Enum.Parse throws ArgumentException if typo is not quest, stats or loot.
    type = (TYPE)Enum.Parse(typeof(TYPE), typo);
    // display selected gui
    challenge1Obj.SetActiveRecursively(false);
    challenge2Obj.SetActiveRecursively(false);
    challenge3Obj.SetActiveRecursively(false);

    tk2dTextMesh discr = null;
    tk2dTextMesh val = null;
    tk2dSprite spr = null;
    
    switch (type) {
    case TYPE.quest:
      challenge1Obj.SetActiveRecursively(true);
      discr = challenge1Obj.transform.Find("info").GetComponent<tk2dTextMesh> ();
      discr.text = txt;
      // maxChars is set to the text length so the whole text is drawn.
      discr.maxChars = txt.Length;
      discr.Commit ();
      break;
    case TYPE.stats:
      challenge2Obj.SetActiveRecursively(true);
      discr = challenge2Obj.transform.Find("info").GetComponent<tk2dTextMesh> ();
      discr.text = txt;
      discr.maxChars = txt.Length;
      discr.Commit ();

      // Only the stats panel shows qVal; "val" and "spr" are looked up under the "info" text
      // object.
      val = discr.transform.Find ("val").GetComponent<tk2dTextMesh> ();
      val.text = qVal.ToString ();
      val.Commit ();

      spr = discr.transform.Find ("spr").GetComponent<tk2dSprite> ();
      spr.spriteId = spr.GetSpriteIdByName (sprID);
      break;
    case TYPE.loot:
      challenge3Obj.SetActiveRecursively(true);
      discr = challenge3Obj.transform.Find("info").GetComponent<tk2dTextMesh> ();
      discr.text = txt;
      discr.maxChars = txt.Length;
      discr.Commit ();
      
      // The loot panel shows the sprite but does not use qVal.
      spr = discr.transform.Find ("spr").GetComponent<tk2dSprite> ();
      spr.spriteId = spr.GetSpriteIdByName (sprID);
      break;
    }
  }
}
